using System;
using System.Data;

namespace FA.Business
{
    /// <summary>
    /// A voucher's business class: reads the headers that PhWhere selects with their lines,
    /// and saves a DataSet's changes.
    /// </summary>
    public abstract class BusinessTier
    {
        public string PhWhere { get; set; }
        public string PhOrder { get; set; }
        public string PhGroup { get; set; }
        public string CtWhere { get; set; }
        public string CtOrder { get; set; }
        public string CtGroup { get; set; }
        /// <summary>Headers to read at most; negative reads all.</summary>
        public int First { get; set; }
        public int AffectedRecords { get; set; }
        public Exception Exception { get; set; }

        protected BusinessTier()
        {
            First = -1;
        }

        public abstract DataSet ReadData();

        public abstract void SaveData(DataSet dsDataSet);
    }
}
