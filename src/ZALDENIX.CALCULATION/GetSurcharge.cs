/*
 * Computes four open-access charges: cross subsidy and the energy-procured charge on open-access
 * consumption, an additional charge on non-captive energy, and a wheeling tax on captive energy.
 * CaluclateSurcharge looks up the four per-unit rates for the tariff and stores them. It then
 * multiplies each rate by its quantity and rounds to paise away from zero, all on the
 * clsGetSurcharge in objclsGetSurcharge. The four amounts carry the names the net-amount step adds
 * into the current bill.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetSurcharge
    {
        public GetSurcharge CaluclateSurcharge(GetSurcharge objGetSurcharge)
        {
            clsGetSurcharge objSur = objGetSurcharge.objclsGetSurcharge;
            // Open-access and wheeling charges per unit from the tariff's rates; a cross-subsidy rate the
            // account already has is kept, and cross subsidy is charged only when enabled.
            if (objSur.dHTSurChargeCrossSubsidyRate == 0)
            {
                // Only a zero rate is replaced, so a nonzero cross-subsidy rate set by the caller
                // survives. The other three rates are overwritten on every call.
                objSur.dHTSurChargeCrossSubsidyRate = TariffRates.Rate(objSur.TariffCode, "SURCHARGE_CSS", DateTime.Today, false);
            }
            // Rates are taken as of DateTime.Today, not a reading date, so recalculating an old
            // period uses today's rates.
            objSur.dHTSurChargeRegenRate = TariffRates.Rate(objSur.TariffCode, "SURCHARGE_ADDL", DateTime.Today, false);
            objSur.dWheelingCaptiveTaxRate = TariffRates.Rate(objSur.TariffCode, "WHEELING_TAX", DateTime.Today, false);
            objSur.dAdditionalChargesEnergyProcuredRate = TariffRates.Rate(objSur.TariffCode, "SURCHARGE_ENERGY", DateTime.Today, false);
            // When CrossEnable is not 1 the charge is 0, although the rate is still stored.
            // Example: 10000 units at 1.25 give 12500.00.
            objSur.dCrossSubsidyCharges = objSur.CrossEnable == 1 ? Math.Round(objSur.dOpenAccessConsumed * objSur.dHTSurChargeCrossSubsidyRate, 2, MidpointRounding.AwayFromZero) : 0;
            // dNonCaptiveEnergy and dCaptiveEnergy are decimals and are converted to double before
            // the multiplication.
            objSur.dAdditionalChargesNonCaptiveRegenrators = Math.Round(Convert.ToDouble(objSur.dNonCaptiveEnergy) * objSur.dHTSurChargeRegenRate, 2, MidpointRounding.AwayFromZero);
            objSur.dWheeledEnergyCaptiveTax = Math.Round(Convert.ToDouble(objSur.dCaptiveEnergy) * objSur.dWheelingCaptiveTaxRate, 2, MidpointRounding.AwayFromZero);
            objSur.dAdditionalChargesEnergyProcuredAmount = Math.Round(objSur.dOpenAccessConsumed * objSur.dAdditionalChargesEnergyProcuredRate, 2, MidpointRounding.AwayFromZero);
            return objGetSurcharge;
        }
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
