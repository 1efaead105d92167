-- Stand-in, on PostgreSQL, for the Gears ERP's document tables and the stored procedures that
-- GProcurement calls on its SQL Server database. One table stands for every document header.
-- Validate, submit, release and voucher answer with the document number, then one row per broken
-- rule (one row means valid); post answers with one row per broken rule (no row means posted).
CREATE SCHEMA Accounting;

CREATE TABLE Procurement.Document (
    DocNumber varchar(50) PRIMARY KEY,
    TransType varchar(50) NOT NULL,
    SubmittedBy varchar(50),
    ReleasedBy varchar(50),
    PostedBy varchar(50)
);

CREATE TABLE Accounting.APVoucher (
    ReferenceNumber varchar(50) PRIMARY KEY,
    TransType varchar(50),
    AddedBy varchar(50)
);

CREATE FUNCTION gears_validate(p_doc text, p_type text) RETURNS TABLE(Msg text) LANGUAGE sql AS $$
    SELECT p_doc
    UNION ALL
    SELECT 'Document not found'
    WHERE NOT EXISTS (SELECT 1 FROM Procurement.Document WHERE DocNumber = p_doc AND TransType = p_type)
$$;

CREATE FUNCTION gears_submit(p_doc text, p_user text, p_factor int, p_type text) RETURNS TABLE(Msg text) LANGUAGE plpgsql AS $$
DECLARE d Procurement.Document;
BEGIN
    Msg := p_doc;
    RETURN NEXT;
    SELECT * INTO d FROM Procurement.Document WHERE DocNumber = p_doc AND TransType = p_type;
    IF NOT FOUND THEN Msg := 'Document not found';
    ELSIF p_factor = 1 AND d.SubmittedBy IS NOT NULL THEN Msg := 'Document is already submitted';
    ELSIF p_factor = -1 AND d.SubmittedBy IS NULL THEN Msg := 'Document is not submitted';
    ELSE
        UPDATE Procurement.Document SET SubmittedBy = CASE WHEN p_factor = 1 THEN p_user END WHERE DocNumber = p_doc;
        RETURN;
    END IF;
    RETURN NEXT;
END $$;

CREATE FUNCTION gears_release(p_doc text, p_user text) RETURNS TABLE(Msg text) LANGUAGE plpgsql AS $$
DECLARE d Procurement.Document;
BEGIN
    Msg := p_doc;
    RETURN NEXT;
    SELECT * INTO d FROM Procurement.Document WHERE DocNumber = p_doc;
    IF NOT FOUND THEN Msg := 'Document not found';
    ELSIF d.SubmittedBy IS NULL THEN Msg := 'Document is not submitted';
    ELSIF d.ReleasedBy IS NOT NULL THEN Msg := 'Document is already released';
    ELSE
        UPDATE Procurement.Document SET ReleasedBy = p_user WHERE DocNumber = p_doc;
        RETURN;
    END IF;
    RETURN NEXT;
END $$;

CREATE FUNCTION gears_post(p_doc text, p_user text, p_table text, p_type text, p_factor int) RETURNS TABLE(Msg text) LANGUAGE plpgsql AS $$
DECLARE d Procurement.Document;
BEGIN
    SELECT * INTO d FROM Procurement.Document WHERE DocNumber = p_doc AND TransType = p_type;
    IF NOT FOUND THEN Msg := 'Document not found';
    ELSIF d.SubmittedBy IS NULL THEN Msg := 'Document is not submitted';
    ELSIF p_factor = 1 AND d.PostedBy IS NOT NULL THEN Msg := 'Document is already posted';
    ELSIF p_factor = -1 AND d.PostedBy IS NULL THEN Msg := 'Document is not posted';
    ELSE
        UPDATE Procurement.Document SET PostedBy = CASE WHEN p_factor = 1 THEN p_user END WHERE DocNumber = p_doc;
        RETURN;
    END IF;
    RETURN NEXT;
END $$;

CREATE FUNCTION gears_voucher(p_doc text, p_user text, p_type text) RETURNS TABLE(Msg text) LANGUAGE plpgsql AS $$
DECLARE d Procurement.Document;
BEGIN
    Msg := p_doc;
    RETURN NEXT;
    SELECT * INTO d FROM Procurement.Document WHERE DocNumber = p_doc;
    IF NOT FOUND THEN Msg := 'Document not found';
    ELSIF d.SubmittedBy IS NULL THEN Msg := 'Document is not submitted';
    ELSIF EXISTS (SELECT 1 FROM Accounting.APVoucher WHERE ReferenceNumber = p_doc) THEN Msg := 'AP voucher already exists';
    ELSE
        INSERT INTO Accounting.APVoucher (ReferenceNumber, TransType, AddedBy) VALUES (p_doc, p_type, p_user);
        RETURN;
    END IF;
    RETURN NEXT;
END $$;

-- The procedures by the names GProcurement calls, each handing on to one of the functions above.
DO $$
DECLARE x text;
BEGIN
    FOREACH x IN ARRAY ARRAY['PurchaseRequest', 'Quotation', 'PurchaseOrder', 'ReceivingReport', 'PurchaseCostChange',
        'PurchaseReturn', 'PORevision', 'ServiceOrder', 'ServiceOrderRevision', 'WIPIN', 'WIPOUT', 'ChargeReceiptPO',
        'ReceivingReportNonInv'] LOOP
        EXECUTE format('CREATE FUNCTION sp_validate_%s(text, text) RETURNS TABLE(Msg text) LANGUAGE sql AS '
            '''SELECT * FROM gears_validate($1, $2)''', x);
        EXECUTE format('CREATE FUNCTION sp_submit_%s(text, text, int, text) RETURNS TABLE(Msg text) LANGUAGE sql AS '
            '''SELECT * FROM gears_submit($1, $2, $3, $4)''', x);
    END LOOP;
    FOREACH x IN ARRAY ARRAY['sp_GLEntryWIPOUT', 'sp_GLEntryPurchaseReturn', 'sp_GLEntryReceivingReportNonInv'] LOOP
        EXECUTE format('CREATE FUNCTION %s(text, text, text, text, int) RETURNS TABLE(Msg text) LANGUAGE sql AS '
            '''SELECT * FROM gears_post($1, $2, $3, $4, $5)''', x);
    END LOOP;
    FOREACH x IN ARRAY ARRAY['sp_AutoAPVouchTranstype', 'sp_AutoAPVoucher_PO'] LOOP
        EXECUTE format('CREATE FUNCTION %s(text, text, text) RETURNS TABLE(Msg text) LANGUAGE sql AS '
            '''SELECT * FROM gears_voucher($1, $2, $3)''', x);
    END LOOP;
END $$;

CREATE FUNCTION sp_PORelease(text, text) RETURNS TABLE(Msg text) LANGUAGE sql AS 'SELECT * FROM gears_release($1, $2)';
