-- Schema of the bulk-bill validation console: every table the code names, every function it
-- calls, and the master data the jobs need. Loaded into a fresh database by scripts/services.sh.

-- ============================================================================================
-- Tariff rates (read by ZALDENIX.CALCULATION through get_tariff_rates)
-- One row per slab of one charge of one tariff, valid from EFFECTIVE_FROM until EFFECTIVE_TO.
-- TARIFF_CODE 0 holds rates that apply to every tariff without rows of its own.
-- ============================================================================================
CREATE TABLE "TARIFF_RATES" (
    "ID" serial PRIMARY KEY,
    "TARIFF_CODE" integer NOT NULL,
    "CHARGE_TYPE" varchar(30) NOT NULL,
    "SLAB_FROM" numeric NOT NULL DEFAULT 0,
    "SLAB_TO" numeric,
    "RATE" numeric NOT NULL,
    "EFFECTIVE_FROM" date NOT NULL DEFAULT '2000-01-01',
    "EFFECTIVE_TO" date
);

-- The slabs of one charge in force on a date: the tariff's own rows, else those of tariff 0.
CREATE FUNCTION get_tariff_rates(tariff_code integer, charge_type text, on_date date)
RETURNS TABLE(slab_from numeric, slab_to numeric, rate numeric) AS $$
    SELECT r."SLAB_FROM", r."SLAB_TO", r."RATE"
      FROM "TARIFF_RATES" r
     WHERE r."CHARGE_TYPE" = charge_type
       AND r."TARIFF_CODE" = (SELECT CASE WHEN EXISTS (SELECT 1 FROM "TARIFF_RATES" t
                                                        WHERE t."TARIFF_CODE" = tariff_code
                                                          AND t."CHARGE_TYPE" = charge_type)
                                          THEN tariff_code ELSE 0 END)
       AND r."EFFECTIVE_FROM" <= on_date
       AND (r."EFFECTIVE_TO" IS NULL OR r."EFFECTIVE_TO" >= on_date)
     ORDER BY r."SLAB_FROM";
$$ LANGUAGE sql STABLE;

-- Rates: units, energy, fixed and demand charges (tariff engine part 1)
-- EC: energy charge per unit on monthly unit slabs (slab bounds times the billed months and
-- connections). FC: LT fixed charge per kW per month on kW slabs. DEMAND: HT demand charge per
-- kVA per month. CABLETV_*: cable TV charge per pole / amplifier per month. EED_FACTOR and
-- EEC_FACTOR: multiples of the fixed-charge rate and of the last energy rate for excess demand
-- and excess energy.
INSERT INTO "TARIFF_RATES" ("TARIFF_CODE", "CHARGE_TYPE", "SLAB_FROM", "SLAB_TO", "RATE") VALUES
    (21, 'EC', 0, 100, 4.00), (21, 'EC', 100, 200, 5.50), (21, 'EC', 200, NULL, 7.00),
    (21, 'FC', 0, 1, 60), (21, 'FC', 1, NULL, 80),
    (31, 'EC', 0, 50, 6.00), (31, 'EC', 50, NULL, 8.00),
    (31, 'FC', 0, NULL, 100),
    (51, 'EC', 0, NULL, 6.50),
    (51, 'DEMAND', 0, NULL, 250),
    (332, 'EC', 0, NULL, 5.00),
    (0, 'CABLETV_POLE', 0, NULL, 10), (0, 'CABLETV_LINEAMP', 0, NULL, 25), (0, 'CABLETV_PASSAMP', 0, NULL, 15),
    (0, 'EED_FACTOR', 0, NULL, 2), (0, 'EEC_FACTOR', 0, NULL, 1);
-- END rates part 1

-- Rates: FAC, TOD, power factor, demand penalty, tax, electricity duty (tariff engine part 2)
-- FAC per billed unit (client 100) and FAC_CONN per connection and billed month (other
-- clients), by reading date; TOD_* per unit of each time slot; PF_LIMIT, and PF_PENALTY per unit
-- for each 0.01 of PF below it; BMD_PENALTY per kVA (HT) or kW (LT) of demand above the limit
-- and month; TAX percent of the energy charge (client 100); ED per unit, monthly slabs.
INSERT INTO "TARIFF_RATES" ("TARIFF_CODE", "CHARGE_TYPE", "SLAB_FROM", "SLAB_TO", "RATE", "EFFECTIVE_FROM", "EFFECTIVE_TO") VALUES
    (0, 'FAC', 0, NULL, 0.25, '2000-01-01', '2024-03-31'),
    (0, 'FAC', 0, NULL, 0.35, '2024-04-01', NULL),
    (0, 'FAC_CONN', 0, NULL, 20, '2000-01-01', '2024-03-31'),
    (0, 'FAC_CONN', 0, NULL, 25, '2024-04-01', NULL),
    (31, 'TOD_MORNING', 0, NULL, 7.80, '2000-01-01', NULL),
    (31, 'TOD_NORMAL', 0, NULL, 6.50, '2000-01-01', NULL),
    (31, 'TOD_ON', 0, NULL, 7.80, '2000-01-01', NULL),
    (31, 'TOD_OFF', 0, NULL, 5.20, '2000-01-01', NULL),
    (51, 'TOD_MORNING', 0, NULL, 8.40, '2000-01-01', NULL),
    (51, 'TOD_NORMAL', 0, NULL, 7.00, '2000-01-01', NULL),
    (51, 'TOD_ON', 0, NULL, 8.40, '2000-01-01', NULL),
    (51, 'TOD_OFF', 0, NULL, 5.60, '2000-01-01', NULL),
    (0, 'PF_LIMIT', 0, NULL, 0.90, '2000-01-01', NULL),
    (0, 'PF_PENALTY', 0, NULL, 0.02, '2000-01-01', NULL),
    (0, 'BMD_PENALTY', 0, NULL, 100, '2000-01-01', NULL),
    (51, 'BMD_PENALTY', 0, NULL, 350, '2000-01-01', NULL),
    (0, 'TAX', 0, NULL, 5, '2000-01-01', NULL),
    (21, 'ED', 0, 100, 0.10, '2000-01-01', NULL),
    (21, 'ED', 100, NULL, 0.20, '2000-01-01', NULL),
    (31, 'ED', 0, NULL, 0.30, '2000-01-01', NULL),
    (51, 'ED', 0, NULL, 0.40, '2000-01-01', NULL);
-- END rates part 2

-- Rates: rebates, credits, subsidy, surcharge, TMC, CT/PT (tariff engine part 3)
-- REBATE_<id>: rebate per unit; ids 1 power loom, 2 charitable, 3 solar, 4 handicap, 5 IP set,
-- 6 free light, 12 MSME; HT accounts pass their supply-voltage class in kV (33, 66).
-- RURAL_REBATE per unit and connection; SRFTP per unit of export beyond consumption;
-- CTPT_<CT_PT_ID> and TMC (per kVA of the transformer) per month; surcharges per unit.
-- GOK_SUBSIDY and OFFICE_LIGHT (shares of the charges) have no rows: no agreed tariff has them.
INSERT INTO "TARIFF_RATES" ("TARIFF_CODE", "CHARGE_TYPE", "RATE") VALUES
    (0, 'REBATE_1', 1.25), (0, 'REBATE_2', 0.50), (0, 'REBATE_3', 0.50), (0, 'REBATE_4', 0.25),
    (0, 'REBATE_5', 0.75), (0, 'REBATE_6', 1.00), (0, 'REBATE_12', 0.30),
    (0, 'REBATE_33', 0.10), (0, 'REBATE_66', 0.20),
    (21, 'RURAL_REBATE', 0.50), (0, 'SRFTP', 3.07),
    (0, 'CTPT_1', 100), (0, 'CTPT_2', 250), (0, 'TMC', 10),
    (51, 'SURCHARGE_CSS', 1.04), (51, 'SURCHARGE_ADDL', 0.90), (51, 'WHEELING_TAX', 0.60), (51, 'SURCHARGE_ENERGY', 0.50);

-- TDS the consumer declares for a month (TDS_MONTH is its first day), one row per account and month.
CREATE TABLE "TDS_DETAILS" (
    "TDS_ID" serial PRIMARY KEY,
    "ACCOUNT_ID" varchar(30) NOT NULL,
    "TDS_MONTH" date NOT NULL,
    "DECLARED_AMOUNT" numeric NOT NULL DEFAULT 0,
    "ACTUAL_AMOUNT" numeric NOT NULL DEFAULT 0,
    "ARREAR_TDS" numeric NOT NULL DEFAULT 0,
    UNIQUE ("ACCOUNT_ID", "TDS_MONTH")
);

CREATE FUNCTION get_tds_amount(account_id text, reading_date date)
RETURNS TABLE(tds_id integer, tds_month text, declared_amount numeric, actual_amount numeric, arrear_tds numeric) AS $$
    SELECT t."TDS_ID", to_char(t."TDS_MONTH", 'YYYY-MM'), t."DECLARED_AMOUNT", t."ACTUAL_AMOUNT", t."ARREAR_TDS"
      FROM "TDS_DETAILS" t
     WHERE t."ACCOUNT_ID" = account_id
       AND t."TDS_MONTH" = date_trunc('month', reading_date)::date;
$$ LANGUAGE sql STABLE;
-- END rates part 3
