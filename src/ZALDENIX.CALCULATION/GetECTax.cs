using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetECTax
    {
        public GetECTax CalculateECTax(GetECTax objGetECTax) { throw new NotImplementedException(); }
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
