// Namespaces that the form's files import but whose types it never uses by name.
namespace FA.Form.Base { }
namespace FA.AppCode { }
namespace voucherlib.Template { }
namespace Listlib { }
namespace smmenulib { }
namespace smctlib { }
namespace batchlib { }
namespace smrightslib { }
namespace seriallib { }
namespace LookUplib { }
namespace C1.Win.C1FlexGrid.Util { }
