/*
 * Computes tax on a bill's energy-related charges. CalcTax builds the taxable base ECTOD and looks
 * up the tariff's TAX percentage as of today unless TaxExcept is set. It writes ECTOD, TaxRate and
 * Tax on the clsGetTax in objclsGetTax.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetTax
    {
        /// <summary>
        /// Tax (client 100) at the tariff's TAX percentage on the energy charge, TOD peak amounts
        /// and the wheeled/open-access and SRFTP energy charges (ECTOD). None when TaxExcept is set.
        /// </summary>
        public GetTax CalcTax(GetTax objGetTax)
        {
            clsGetTax c = objGetTax.objclsGetTax;
            c.ECTOD = c.EC + c.dECTaxWheeledOAConsum + c.dECTaxSRFTP;
            if (c.TODFlag == 1)
            {
                // Only the on-peak and off-peak TOD amounts join the base. The morning and normal
                // slot amounts are not taxed here.
                c.ECTOD = c.ECTOD + c.TODONPeakAmount + c.TODOffPeakAmount;
            }
            c.TaxRate = c.TaxExcept != 0 ? 0 : TariffRates.Rate(c.TariffCode, "TAX", DateTime.Today);
            // Example: a base of 2000 at 9 gives 180.00. Midpoints round to even.
            c.Tax = Math.Round(c.ECTOD * c.TaxRate / 100, 2);
            return objGetTax;
        }
        public clsGetTax objclsGetTax { get; set; }
    }

    public class clsGetTax
    {
        public double BM { get; set; }
        public double dECTaxSRFTP { get; set; }
        public double dECTaxWheeledOAConsum { get; set; }
        public double dNetConsumptionSecondary { get; set; }
        public double EC { get; set; }
        public double EC_HIG_LOW { get; set; }
        public double ECTOD { get; set; }
        public int TariffCode { get; set; }
        public double Tax { get; set; }
        public int TaxExcept { get; set; }
        public double TaxRate { get; set; }
        public int TODFlag { get; set; }
        public double TODOffPeakAmount { get; set; }
        public double TODONPeakAmount { get; set; }
        public double Units { get; set; }
    }
}
