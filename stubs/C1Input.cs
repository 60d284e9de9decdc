// Stand-in for the ComponentOne C1Input assembly (C1.Win.C1Input), which cannot be had here:
// only the enums the voucher form's designer assigns to its input controls.
using System;

namespace C1.Win.C1Input
{
    public enum FormatTypeEnum { NumericNormal, ShortDateLongTime }

    public enum DropDownControlButtonFlags { None, DropDown }

    public enum PostValidationTypeEnum { LooseMatchEditText }

    [Flags]
    public enum PreValidationInheritFlags { PreValidationType = 1, Required = 2, EditMask = 4 }

    public enum PreValidationTypeEnum { AllText }
}
