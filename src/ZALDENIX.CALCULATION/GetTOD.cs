using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetTOD
    {
        public GetTOD CaluclateTOD(GetTOD objGetTOD) { throw new NotImplementedException(); }
        public clsGetTOD objclsGetTOD { get; set; }
    }

    public class clsGetTOD
    {
        public int ClientCode { get; set; }
        public double dTODMorningBillConsp { get; set; }
        public double dTODNormalBillConsp { get; set; }
        public double dTODOffBillConsp { get; set; }
        public double dTODOnBillConsp { get; set; }
        public int TariffCode { get; set; }
        public double TODCharges { get; set; }
        public double TODMorningPeakAmount { get; set; }
        public double TODMorningPeakRate { get; set; }
        public double TODNormalPeakAmount { get; set; }
        public double TODNormalPeakRate { get; set; }
        public double TODOffPeakAmount { get; set; }
        public double TODOffPeakRate { get; set; }
        public double TODONPeakAmount { get; set; }
        public double TODONPeakRate { get; set; }
    }
}
