using System;
using System.Linq;
using Xunit;
using ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    /// <summary>
    /// FAC, TOD, PF and demand penalties, tax and electricity duty, worked out by
    /// BillGeneration.CalculateBill on a bill filled as BillCalculation fills it from a stored
    /// row, against the rates of db/schema.sql.
    /// </summary>
    public class TariffPenaltyTaxAndDutyTests
    {
        // A normal-reading (status 3) single-meter bill of one month; ClientCode is copied
        // from the CLIENTCODE setting by BillCalculation, here it is set directly.
        private static BillGeneration Bill(int clientCode, int tariffCode, string sTariff, string category, double units)
        {
            return new BillGeneration
            {
                ClientCode = clientCode, TariffCode = tariffCode, sTariff = sTariff, TariffCategory = category,
                sAccountid = "DUTY-" + tariffCode, shiddenAccountid = "DUTY-" + tariffCode,
                sCurMnthMeterStatus = "3", sReadingDate = "2025-06-15", prevreadingdate = "2025-05-15", ActualReadingDate = "2025-05-15",
                IR = 1000, FR = 1000 + units, dPresentReading = 1000 + units, MeterConstant = 1, MeterConstantSecondary = 1,
                BM_Month = 1, NoofConn = 1, InstalationStatus = 3, DateOfService = new DateTime(2010, 1, 1)
            };
        }

        [Theory]
        [InlineData("2025-06-15", 25, 50)]
        [InlineData("2024-03-15", 20, 40)]
        public void LtBillOfClient200_FacPerConnectionMonthByReadingDate_DutyBySlabs(string readingDate, double facRate, double fac)
        {
            BillGeneration bill = Bill(200, 21, "LT2A", "LT", 250);
            bill.NoofConn = 2;
            bill.sReadingDate = readingDate;

            bill = new BillGeneration().CalculateBill(bill);

            Assert.Equal(fac, bill.FAC);
            ZALDENIX.CALCULATION.clsGetFAC row = bill.lstFACDetails.Single();
            Assert.Equal((2.0, facRate, fac), (row.dFACUnits, row.dFACRate, row.dFACAmount));
            // 100 units at 0.10 and 150 at 0.20; for client 200 the duty is the bill's tax.
            Assert.Equal(40, bill.ElectricityDuty);
            Assert.Equal(40, bill.Tax);
            Assert.Equal(new[] { 10.0, 30.0 }, bill.lstEDSlabDetailsTemp.Select(s => Math.Round(s.EDSlabAmount, 2)));
        }

        [Fact]
        public void HtBillOfClient100_FacOnBilledUnits_PfAndDemandPenalties_TaxOnEnergyCharge()
        {
            BillGeneration bill = Bill(100, 51, "HT2A", "HT", 10000);
            bill.MCUnits = 50;
            bill.RecordedPF = 0.85;
            bill.dContractDemandKVA = 100;
            bill.dRecordedContractDemandKVA = 120;

            bill = new BillGeneration().CalculateBill(bill);

            // 10000 units + 50 MC units at 0.35.
            Assert.Equal(3517.5, bill.FAC);
            // 5 hundredths below the 0.90 limit at 0.02 per unit each: 10050 x 5 x 0.02.
            Assert.Equal(1005, bill.PFPenality);
            // 20 kVA above the contract demand of 100 at 350.
            Assert.Equal(7000, bill.BMDPenality);
            Assert.True(bill.EC > 0);
            Assert.Equal(5, bill.TaxRate);
            Assert.Equal(Math.Round(bill.EC * 0.05, 2), bill.Tax);
        }

        [Fact]
        public void HtBillOfClient100_PfAtTheLimit_DemandUnderTheContract_TaxExcept_ChargeNothing()
        {
            BillGeneration bill = Bill(100, 51, "HT2A", "HT", 10000);
            bill.RecordedPF = 0.90;
            bill.dContractDemandKVA = 100;
            bill.dRecordedContractDemandKVA = 90;
            bill.TaxExcept = 1;

            bill = new BillGeneration().CalculateBill(bill);

            Assert.Equal(3500, bill.FAC);
            Assert.Equal((0.0, 0.0, 0.0, 0.0), (bill.PFPenality, bill.BMDPenality, bill.Tax, bill.TaxRate));
        }

        [Theory]
        [InlineData(12, 200)]
        [InlineData(9, 0)]
        public void LtBillOfClient100_DemandAboveTheSanctionedLoad_IsPenalised(double recordedBmd, double penalty)
        {
            BillGeneration bill = Bill(100, 31, "LT3", "LT", 500);
            bill.Loadkw = 10;
            bill.RecordedBMD = recordedBmd;

            bill = new BillGeneration().CalculateBill(bill);

            // (12 - 10) kW at 100.
            Assert.Equal(penalty, bill.BMDPenality);
        }

        [Fact]
        public void HtTodBillOfClient200_EnergyChargeIsTheTodTotal()
        {
            BillGeneration bill = Bill(200, 51, "HT2A", "HT", 10000);
            bill.TODFlag = 1;
            bill.dTODNormalBillConsp1 = 5000;
            bill.dTODOnBillConsp1 = 3000;
            bill.dTODOffBillConsp1 = 2000;

            bill = new BillGeneration().CalculateBill(bill);

            // 5000 x 7.00 + 3000 x 8.40 + 2000 x 5.60; no morning slot for client 200.
            Assert.Equal((35000.0, 25200.0, 11200.0, 0.0), (bill.TODNormalPeakAmount, bill.TODONPeakAmount, bill.TODOffPeakAmount, bill.TODMorningPeakAmount));
            Assert.Equal(71400, bill.TODCharges);
            Assert.Equal(71400, bill.EC);
            Assert.Equal((7.0, 8.4, 5.6), (bill.TODNormalPeakRate, bill.TODONPeakRate, bill.TODOffPeakRate));
        }
    }
}
