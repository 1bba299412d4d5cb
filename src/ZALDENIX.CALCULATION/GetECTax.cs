using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetECTax
    {
        /// <summary>
        /// Energy charge, by the tariff's energy slabs, on the whole consumption with the
        /// open-access and captive energy included. The tax step takes its tax from this amount.
        /// </summary>
        public GetECTax CalculateECTax(GetECTax objGetECTax)
        {
            clsGetECTax objEC = objGetECTax.objclsGetECTax;
            objGetECTax.lstECSlabDetails = new List<clsGetECTax>();
            objGetECTax.lstECSlabDetailsTemp = new List<clsGetECTax>();
            GetEC.Slabs(objEC, GetEC.BilledUnits(objEC) + objEC.dOpenAccessConsumed + Convert.ToDouble(objEC.dCaptiveEnergy), objGetECTax.lstECSlabDetails, objGetECTax.lstECSlabDetailsTemp);
            return objGetECTax;
        }
        public List<clsGetECTax> lstECSlabDetails { get; set; }
        public List<clsGetECTax> lstECSlabDetailsTemp { get; set; }
        public clsGetECTax objclsGetECTax { get; set; }
    }

    public class clsGetECTax : clsGetEC
    {
        public decimal dCaptiveEnergy { get; set; }
        public double morning_consumption { get; set; }
        public double normal_consumption { get; set; }
        public double offpeak_consumption { get; set; }
        public double onpeak_consumption { get; set; }
    }
}
