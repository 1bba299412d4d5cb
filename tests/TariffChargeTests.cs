using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZALDENIX.CALCULATION;
using ZALDENIX.PGSQL.DAL;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE.Tests
{
    // Units, energy, fixed and demand charges through BillGeneration.CalculateBill, on the rates of
    // db/schema.sql: tariff 21 EC 0-100 @4, 100-200 @5.50, above @7, FC 0-1 kW @60, above @80;
    // 31 EC 0-50 @6, above @8, FC @100; 51 EC @6.50, DEMAND @250 per kVA; 332 EC @5; cable TV
    // line amplifier @25, pass amplifier @15; EED_FACTOR 2, EEC_FACTOR 1. Every figure asserted
    // is set before the FAC step, where the later calculators take over.
    public class TariffChargeTests
    {
        // A stored row as BillCalculation.CalculateBulkBill maps it: client 200, one meter of
        // constant 1, live installation, 2 kW, one month read on the same day of the month.
        static BillGeneration Bill(int tariff, string status, double ir, double fr)
        {
            return new BillGeneration
            {
                ClientCode = 200, sAccountid = "CHARGE-" + tariff, shiddenAccountid = "CHARGE-" + tariff,
                TariffCode = tariff, sTariff = tariff == 21 ? "LT2A" : tariff == 31 ? "LT3" : tariff == 51 ? "HT2A" : "CATV",
                TariffCategory = tariff == 51 ? "HT" : "LT", sCurMnthMeterStatus = status,
                IR = ir, FR = fr, dPresentReading = fr, MeterConstant = 1, MeterConstantSecondary = 1,
                sReadingDate = "2024-05-15", prevreadingdate = "2024-04-15", ActualReadingDate = "2024-04-15",
                BM_Month = 1, NoofConn = 1, Loadkw = 2, InstalationStatus = 3, Mtr_Connected = 1,
                DateOfService = new DateTime(2010, 1, 1), GruhaJyothiUnits = 200
            };
        }

        static BillGeneration Calc(BillGeneration bill)
        {
            return new BillGeneration().CalculateBill(bill);
        }

        [Fact]
        public void LtBillChargesTwoEnergySlabsAndTheLoadOnFixedSlabs()
        {
            BillGeneration b = Calc(Bill(21, "3", 1000, 1150));

            Assert.Equal(150, b.DialOverUnits);
            Assert.Equal(new[] { (100.0, 4.0, 400.0), (50.0, 5.5, 275.0) }, b.lstECSlabDetailsTemp.Select(r => (r.ECUnitsSlab, r.ECRateSlab, r.ECSlabAmount)));
            Assert.Equal(675, b.EC);
            Assert.Equal(5.5, b.LastECRate);
            Assert.Equal(new[] { (1.0, 60.0, 60.0), (1.0, 80.0, 80.0) }, b.lstFCSlabDetailsTemp.Select(r => (r.FCUnitsSlab, r.FCRateSlab, r.FCSlabAmount)));
            Assert.Equal(140, b.FC);
            Assert.Equal(80, b.LastFCRate);
        }

        [Fact]
        public void HtBillChargesDemandAndTheExcessOverTheContract()
        {
            BillGeneration bill = Bill(51, "3", 40000, 41000);
            bill.Kvahp = 6200;
            bill.dIRReadKVAh = 5000;
            bill.dContractDemandKVA = 100;
            bill.dRecordedContractDemandKVA = 120;
            bill.RecordedBMD = 120;

            BillGeneration b = Calc(bill);

            Assert.Equal(1200, b.DialOverUnits);  // kVAh advance
            Assert.Equal(7800, b.EC);             // 1200 x 6.50
            Assert.Equal(new[] { (100.0, 250.0, 25000.0) }, b.lstContractDemandSlabDetailsTemp.Select(r => (r.FCUnitsSlab, r.FCRateSlab, r.FCSlabAmount)));
            Assert.Equal(25000, b.FC);            // billed demand capped at the 100 kVA contract
            Assert.Equal(200, b.VEU);             // 1200 x 20 / 120
            Assert.Equal(10000, b.EED);           // 20 kVA x 250 x 1 month x 2
            Assert.Equal(1300, b.EEC);            // 200 x 6.50 x 1
        }

        [Fact]
        public void HtDemandCutLowersTheBilledDemandFloor()
        {
            BillGeneration bill = Bill(51, "3", 40000, 41000);
            bill.Kvahp = 6200;
            bill.dIRReadKVAh = 5000;
            bill.dContractDemandKVA = 100;
            bill.dDemandCut = 10;
            bill.dRecordedContractDemandKVA = 50;
            bill.RecordedBMD = 50;

            BillGeneration b = Calc(bill);

            Assert.Equal(22500, b.FC);  // 90 kVA (100 less the 10% cut) x 250, not the uncut 100
        }

        [Fact]
        public void CalculationThatFailsMarksTheBillFailed()
        {
            BillGeneration bill = Bill(21, "3", 1000, 1150);
            bill.sReadingDate = "soon";

            BillGeneration b = Calc(bill);

            Assert.Equal(-1, b.StatusId);
            Assert.Contains("soon", b.message);
        }

        [Theory]
        [InlineData("7", 170, 1160)]  // average 80 x 2 months + 10 MC units: 100 x 6 + 70 x 8
        [InlineData("28", 0, 0)]      // client 200 bills no units for 1, 15, 28 and 34, whatever the readings
        public void EnergyChargeBillsTheUnitsOfTheStatus(string status, double units, double ec)
        {
            BillGeneration bill = Bill(31, status, 1000, 1150);
            bill.AverageUnits = 80;
            bill.BM_Month = 2;
            bill.MCUnits = 10;
            bill.Loadkw = 3;

            BillGeneration b = Calc(bill);

            Assert.Equal(units, b.lstECSlabDetailsTemp.Sum(r => r.ECUnitsSlab));
            Assert.Equal(ec, b.EC);
            Assert.Equal(600, b.FC);  // 3 kW x 100 x 2 months
        }

        [Theory]
        [InlineData(21, "5", 9850, 120, 0, 540)]   // dial-over: (10000 - 9850 + 120) x 2
        [InlineData(21, "1", 1000, 1150, 0, 0)]    // the caller sets FR to IR: no advance
        [InlineData(21, "2", 1000, 1000, 0, 90)]   // average status: the monthly average
        [InlineData(51, "3", 1000, 1150, 7, 307)]  // HT without kVAh reading: kWh advance x 2 + additional kW units
        public void UnitsFollowTheMeterStatus(int tariff, string status, double ir, double fr, double additionalKw, double units)
        {
            BillGeneration bill = Bill(tariff, status, ir, fr);
            bill.MeterConstant = 2;
            bill.AverageUnits = 90;
            bill.Additional_units_kw = additionalKw;

            Assert.Equal(units, Calc(bill).DialOverUnits);
        }

        [Theory]
        [InlineData(1, 1, 1650)]  // 100 x 4 + 100 x 5.50 + 100 x 7
        [InlineData(2, 1, 1350)]  // slabs for two months: 200 x 4 + 100 x 5.50
        [InlineData(1, 3, 1200)]  // bulk supply, slabs for three connections: 300 x 4
        public void EnergySlabsWidenWithMonthsAndConnections(double months, int connections, double ec)
        {
            BillGeneration bill = Bill(21, "3", 1000, 1300);
            bill.BM_Month = months;
            bill.NoofConn = connections;

            Assert.Equal(ec, Calc(bill).EC);
        }

        [Fact]
        public void FixedChargeLeavesOutDtcFailureAndDisconnectedMonths()
        {
            BillGeneration bill = Bill(21, "3", 1000, 1150);
            bill.BM_Month = 3;
            bill.DTCFailureBM = 1;
            bill.Diss_Reconn_BM = 1;

            Assert.Equal(140, Calc(bill).FC);  // (60 + 80) x (3 - 1 - 1)
        }

        [Fact]
        public void CableTvFixedChargeIsTheAmplifierAmountsForTheMonths()
        {
            BillGeneration bill = Bill(332, "3", 1000, 1100);
            bill.NOOFLineAmplifiers = 2;
            bill.NOOFPassAmplifiers = 3;
            bill.BM_Month = 2;

            BillGeneration b = Calc(bill);

            Assert.Equal(500, b.EC);  // 100 x 5
            Assert.Equal(190, b.FC);  // (2 x 25 + 3 x 15) x 2
        }

        [Fact]
        public void ExportUnitsAndTheirEnergyChargeTax()
        {
            // The stored row carries no export fields, so they are set here.
            BillGeneration bill = Bill(21, "3", 1000, 1150);
            bill.dNetGeneration = 1;
            bill.dExpPreviousReading = 500;
            bill.dExpPresentReading = 560;
            bill.MeterConstantSecondary = 2;
            bill.isSolarRoffTopAvail = 1;

            BillGeneration b = Calc(bill);

            Assert.Equal(120, b.dNetGeneration);  // (560 - 500) x 2
            Assert.Equal(675, b.dECTaxSRFTP);     // energy charge on the 150 units consumed

            // Saved, the export row holds the secondary constant and the consumption at it.
            TestData.ResetDatabase();
            b.SaveDetails(b, 1, new PGSqlConnection(TestData.Password), 0);
            Assert.Equal("2 120", string.Join(" ", TestData.Query("SELECT \"LS_METER_CONST\", \"LS_CONSUMPTION\" FROM \"TBLLEDGER_SRTP_READINGS\"").Rows[0].ItemArray));
        }

        [Fact]
        public void GruhaJyothiPricesTheSubsidisedUnitsOnTheMainSlabRows()
        {
            // Set up as CalculateBill makes the call, after the FAC step.
            GetEC objEC = new GetEC { objclsGetEC = new clsGetEC { GJ_is_eligible = 1, Units = 116, lstGJ_ECSlabDetailsTemp = new List<clsGetEC> { new clsGetEC { ECUnitsSlab = 100, ECRateSlab = 4 }, new clsGetEC { ECUnitsSlab = 50, ECRateSlab = 5.5 } } } };

            objEC = objEC.CalculateEC(objEC);

            Assert.Equal(488, objEC.objclsGetEC.EC);  // 100 x 4 + 16 x 5.50
            Assert.Equal(5.5, objEC.objclsGetEC.LastECRate);
            Assert.Equal(116, objEC.objclsGetEC.Units);
        }

        [Fact]
        public void MissingRateThrowsInsteadOfBillingZero()
        {
            GetEC objEC = new GetEC { objclsGetEC = new clsGetEC { TariffCode = 99, sCurMnthMeterStatus = "3", Units = 100, BM = 1, sReadingDate = "2024-05-15" } };

            Assert.Throws<InvalidOperationException>(() => objEC.CalculateEC(objEC));
        }
    }
}
