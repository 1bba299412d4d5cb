/*
 * Works out what is owed to a consumer who exported more energy than they used. PayabletoConsumer
 * fills dSRFTPRate when it is 0 and sets dPayableforConsumer, both on the clsGetPayabletoConsumer
 * in objclsGetPayabletoConsumer, then returns the same wrapper. The net-amount step subtracts a
 * field of that name from the bill.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZALDENIX.CALCULATION
{
    public class GetPayabletoConsumer
    {
        public GetPayabletoConsumer PayabletoConsumer(GetPayabletoConsumer objGetPayabletoConsumer)
        {
            clsGetPayabletoConsumer objPTC = objGetPayabletoConsumer.objclsGetPayabletoConsumer;
            // Export beyond consumption is paid at the account's own rate, else at the SRFTP rate. For
            // example, 150 exported and 100 consumed at 3.07 give 153.50.
            if (objPTC.dSRFTPRate == 0)
            {
                // The fallback rate is looked up with tariff code 0 as of the reading date, and it
                // stays stored on the object.
                objPTC.dSRFTPRate = TariffRates.Rate(0, "SRFTP", Convert.ToDateTime(objPTC.sReadingDate));
            }
            objPTC.dPayableforConsumer = objPTC.dNetGeneration > objPTC.dNetConsumption ? Math.Round((objPTC.dNetGeneration - objPTC.dNetConsumption) * objPTC.dSRFTPRate, 2, MidpointRounding.AwayFromZero) : 0;
            return objGetPayabletoConsumer;
        }
        public clsGetPayabletoConsumer objclsGetPayabletoConsumer { get; set; }
    }

    public class clsGetPayabletoConsumer
    {
        public double dNetConsumption { get; set; }
        public double dNetGeneration { get; set; }
        public double dPayableforConsumer { get; set; }
        public double dSRFTPRate { get; set; }
        public string shiddenAccountid { get; set; }
        public string sReadingDate { get; set; }
    }
}
