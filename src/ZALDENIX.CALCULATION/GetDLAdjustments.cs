using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetDLAdjustments
    {
        public GetDLAdjustments CalcDLAdjustment(GetDLAdjustments objGetDLAdjustments) { throw new NotImplementedException(); }
        public clsGetDLAdjustments objclsGetDLAdj { get; set; }
    }

    public class clsGetDLAdjustments
    {
        public double DLAdjustment { get; set; }
        public double DLAmount { get; set; }
        public double OriginalDLAdjustment { get; set; }
        public string sCurMnthMeterStatus { get; set; }
    }
}
