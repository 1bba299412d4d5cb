using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetDLAdjustments
    {
        public GetDLAdjustments CalcDLAdjustment(GetDLAdjustments objGetDLAdjustments)
        {
            clsGetDLAdjustments objDL = objGetDLAdjustments.objclsGetDLAdj;
            // A reading that bills the door-locked months with the rest (statuses 3, 5, 36 and 37 add
            // DL_Month to BM) credits back what those months were billed; any other status credits nothing.
            string status = objDL.sCurMnthMeterStatus;
            objDL.DLAdjustment = (status == "3" || status == "5" || status == "36" || status == "37") ? objDL.DLAmount : 0;
            return objGetDLAdjustments;
        }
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
