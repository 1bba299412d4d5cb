using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetSurcharge
    {
        public GetSurcharge CaluclateSurcharge(GetSurcharge objGetSurcharge) { throw new NotImplementedException(); }
        public clsGetSurcharge objclsGetSurcharge { get; set; }
    }

    public class clsGetSurcharge
    {
        public int ClientCode { get; set; }
        public int CrossEnable { get; set; }
        public double dAdditionalChargesEnergyProcuredAmount { get; set; }
        public double dAdditionalChargesEnergyProcuredRate { get; set; }
        public double dAdditionalChargesNonCaptiveRegenrators { get; set; }
        public decimal dCaptiveEnergy { get; set; }
        public double dCrossSubsidyCharges { get; set; }
        public double dHTSurChargeCrossSubsidyRate { get; set; }
        public double dHTSurChargeRegenRate { get; set; }
        public decimal dNonCaptiveEnergy { get; set; }
        public double dOpenAccessConsumed { get; set; }
        public double dWheeledEnergyCaptiveTax { get; set; }
        public double dWheelingCaptiveTaxRate { get; set; }
        public int iRebateId { get; set; }
        public int iVoltageClass { get; set; }
        public int TariffCode { get; set; }
    }
}
