// Stand-in for the ComponentOne C1List assembly (C1.Win.C1List), which cannot be had here:
// the style and line-style types the voucher form's designer assigns to its combo boxes.
namespace C1.Win.C1List
{
    public class Style { }

    public enum LineStyleEnum { None }
}
