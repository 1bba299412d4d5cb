-- Sample data for the README example: five consumers of location 1101 (sub-division 11), billed
-- on the sample tariffs 21 (LT2A), 31 (LT3) and 51 (HT2A). Loaded by scripts/sample.sh.
INSERT INTO "CONSUMER_BILLING_DATA" (bi_accountid, bi_loccode, bi_tariffcode, bi_tariff, tariff_category,
    bi_prvs_readingdate, bi_rrno, bi_cons_name, bi_address, bi_ir, bi_readkvah, bi_sanction_loadkw,
    bi_connldkw, contract_demand, bi_arrears, bi_avg_pf)
VALUES
    ('SMP1001', 1101, 21, 'LT2A', 'LT', '2026-11-05', 'RR-1001', 'Asha Rao', '12 Lake Road', 1200, 1300, 2, 2, 0, 0, 0.95),
    ('SMP1002', 1101, 31, 'LT3', 'LT', '2026-11-05', 'RR-1002', 'Corner Stores', '4 Market Street', 5600, 5800, 5, 5, 0, 150, 0.95),
    ('SMP1003', 1101, 51, 'HT2A', 'HT', '2026-11-05', 'RR-1003', 'Valley Mills', 'Plot 9 Industrial Area', 40000, 42000, 0, 0, 100, 0, 0.95),
    ('SMP1004', 1101, 21, 'LT2A', 'LT', '2026-11-05', 'RR-1004', 'Ravi Kumar', '3 Hill View', 800, 850, 1, 1, 0, 0, 0.95)
ON CONFLICT (bi_accountid) DO NOTHING;
