using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public static class GetUnits
    {
        /// <summary>
        /// Units of one meter for the period, without MCUnits. Average statuses give the monthly
        /// average, which the caller multiplies by the months. The other statuses bill the meter
        /// advance times the meter constant plus the additional units; for statuses whose FR the
        /// caller set to IR that is only the additional units.
        /// </summary>
        public static double CalculateUnits(clsGetUnits objclsGetUnits)
        {
            string status = objclsGetUnits.sCurMnthMeterStatus;
            if (status == "2" || status == "7" || status == "35")
            {
                return objclsGetUnits.AverageUnits;
            }
            double fr = objclsGetUnits.FR;
            // Dial-over: the meter wrapped past its last digit. As in the caller, the digit count
            // of IR sets the wrap point: IR 9850 and FR 120 give 10000 - 9850 + 120 = 270.
            if (status == "5" && fr < objclsGetUnits.IR)
            {
                fr = fr + Math.Pow(10, Convert.ToString(objclsGetUnits.IR).Length);
            }
            // A meter constant of 0 counts as 1: the Gruha Jyothi call leaves it unset and
            // multiplies by the constant itself.
            double mc = objclsGetUnits.MeterConstant == 0 ? 1 : objclsGetUnits.MeterConstant;
            return (fr - objclsGetUnits.IR) * mc + objclsGetUnits.additionalUnit;
        }
    }

    public class clsGetUnits
    {
        public double additionalUnit { get; set; }
        public double AverageUnits { get; set; }
        public int ClientCode { get; set; }
        public string FeederType { get; set; }
        public double FR { get; set; }
        public double IR { get; set; }
        public int KW_KVAH_FLAG { get; set; }
        public double Load { get; set; }
        public double LoadFactor { get; set; }
        public double MeterConstant { get; set; }
        public int Mtr_Connected { get; set; }
        public double Mtrtest_avg_units { get; set; }
        public double Mtrtest_units { get; set; }
        public string sCurMnthMeterStatus { get; set; }
        public string TariffCategory { get; set; }
        public int TariffCode { get; set; }
    }
}
