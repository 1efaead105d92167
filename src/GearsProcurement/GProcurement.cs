/*
 * Runs the procurement document workflow as static methods: purchase requests, quotations,
 * purchase orders, receiving reports, cost changes, returns, PO revisions and release, service
 * orders, WIP in and out, charge receipts and non-inventory receiving. Each workflow method checks
 * fields of a GearsParameter, builds SQL text that executes a stored procedure or a grouped
 * select, and runs it through Gears.RetriveData2 (RetriveData3 for purchase return validate and
 * submit) on gp._Connection. Each Submit method first checks its own required fields, then calls
 * the matching Validate method, and runs the submit procedure only when validation returned an
 * empty string. Every workflow method reports through its returned string: empty means the step
 * went through, and anything else is newline-terminated messages. Text values pass through SqlText
 * before they are spliced into the SQL.
 */
using GearsLibrary;
using System;
using System.Linq;
using GearsParameter = GearsLibrary.Gears.GearsParameter;

namespace GearsProcurement
{
    /// <summary>
    /// All members are static, so callers use the class name directly, and the two static fields
    /// are shared by every caller in the process.
    /// </summary>
    public class GProcurement
    {
        public static bool Version20150821_1131AM = false;
        /// <summary>
        /// Static, so one value serves the whole process. The query methods in this class do not
        /// read it; they pass gp._Connection, so assigning this field alone does not change where
        /// their SQL runs.
        /// </summary>
        public static string _connectionString;

        /// <summary>
        /// Returns whatever was last assigned to _connectionString, or null if nothing has been
        /// assigned, because a static string field starts as null.
        /// </summary>
        public static string ConnectionString()
        {
          return  _connectionString;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the '...' literal it is spliced
        /// into; for example O'Hara becomes O''Hara. Null comes back as null, and C# concatenation
        /// or string.Format turns that null into empty text, so a null argument reaches the SQL as
        /// ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region PurchaseRequest
        /// <summary>
        /// Asks sp_validate_PurchaseRequest about one document and transaction type and returns its
        /// messages; an empty string means the document passed. PurchaseRequest_Submit calls this
        /// too, so these field checks run a second time on that path.
        /// </summary>
        public static string PurchaseRequest_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            // Both field checks run before anything returns, so a parameter with neither value
            // gets two lines, the DocNumber line first and the Transtype line second.
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            // Leaving here keeps a half-filled parameter away from the stored procedure, so the
            // block below is only reached with cMsg still empty.
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // The procedure call is literal text; DocNo DOC1 and TransType T give EXECUTE
                // sp_validate_PurchaseRequest 'DOC1','T'.
                cQuery = "EXECUTE sp_validate_PurchaseRequest '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // One result row counts as a pass and adds nothing, and so does an empty table.
                // Only with two or more rows is the Msg column of every row appended, the first
                // row included, each followed by a newline.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Runs a purchase request through three gates in order: its own field checks,
        /// PurchaseRequest_Validate, then sp_submit_PurchaseRequest. The submit procedure runs only
        /// when both earlier gates leave cMsg empty, so a failed validation never reaches the
        /// submit step.
        /// </summary>
        public static string PurchaseRequest_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dtValidate;
            // Unlike Validate, this also needs a user id and a Factor, since both are passed to
            // the submit procedure.
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            // Only zero is turned away here; any nonzero Factor passes this check and goes on to
            // the procedures unchanged.
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Assigns rather than appends, which loses nothing because cMsg is empty at this
                // point.
                cMsg = PurchaseRequest_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Factor is written with its default ToString and quoted like the text arguments,
                // so Factor -1 is sent as '-1'. The argument order is DocNo, UserId, Factor,
                // TransType; for example EXECUTE sp_submit_PurchaseRequest 'DOC1','U1','1','T'.
                cQuery = "EXECUTE sp_submit_PurchaseRequest '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dtValidate = Gears.RetriveData2(cQuery, gp._Connection);
                // Same row-count rule as validation: exactly one row means success and leaves the
                // result empty.
                if (dtValidate.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dtValidate.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region QUOTATION
        /// <summary>
        /// Same steps as PurchaseRequest_Validate, run against sp_validate_Quotation, and it
        /// returns empty when the quotation passes.
        /// </summary>
        public static string Quotation_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            // Returns the field messages alone; the procedure is never asked about a document with
            // no number or type.
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Two quoted arguments, document number then transaction type, both escaped by
                // SqlText.
                cQuery = "EXECUTE sp_validate_Quotation '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // Two or more rows turn into one message line per row; one row is a pass.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Quotation_Submit differs from the other Submit methods in one place: validation is
        /// skipped when Factor is -1, so in that case only the field checks stand between the call
        /// and sp_submit_Quotation.
        /// </summary>
        public static string Quotation_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dtValidate;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            // Zero is rejected here, which matters below because -1 and other nonzero values take
            // different paths.
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg) && gp._Factor != -1)
            {
                cMsg = Quotation_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Factor travels as a quoted value, so -1 goes in as '-1', and the argument order
                // matches the other submit procedures: DocNo, UserId, Factor, TransType.
                cQuery = "EXECUTE sp_submit_Quotation '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dtValidate = Gears.RetriveData2(cQuery, gp._Connection);
                // A single row from the submit procedure means it went through, and the method
                // then returns empty.
                if (dtValidate.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dtValidate.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }

        #endregion

        #region PURCHASE ORDER
        /// <summary>
        /// Checks a purchase order through sp_validate_PurchaseOrder in the same way as the other
        /// Validate methods, and PurchaseOrder_Submit calls it before submitting.
        /// </summary>
        public static string PurchaseOrder_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Sends the escaped document number and transaction type as two quoted arguments.
                cQuery = "EXECUTE sp_validate_PurchaseOrder '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // Messages are gathered only when the procedure returns more than one row.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Runs the field checks, PurchaseOrder_Validate and sp_submit_PurchaseOrder in that order,
        /// and stops at the first step that produces text.
        /// </summary>
        public static string PurchaseOrder_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dtValidate;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Unlike Quotation_Submit, validation runs for every nonzero Factor, -1 included.
                cMsg = PurchaseOrder_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Same argument layout as the other submit calls, with Factor quoted as text.
                cQuery = "EXECUTE sp_submit_PurchaseOrder '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dtValidate = Gears.RetriveData2(cQuery, gp._Connection);
                if (dtValidate.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dtValidate.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }

        #endregion

        #region RECEIVING REPORT
        /// <summary>
        /// Checks a receiving report through sp_validate_ReceivingReport. The quantity comparisons
        /// in the two methods below are separate calls and are not made here.
        /// </summary>
        public static string ReceivingReport_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Escaped document number and transaction type are the only two arguments.
                cQuery = "EXECUTE sp_validate_ReceivingReport '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery,gp._Connection);
                // More than one row means failure, and every row's Msg is returned.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }

        /// <summary>
        /// Compares the summed PO quantity with the summed received quantity over all detail lines
        /// of one receiving report. It calls no stored procedure and checks no field of gp first; a
        /// null DocNo reaches the where clause as ''.
        /// </summary>
        public static string ReceivingReport_CheckPOVSRECEIVED(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            
            
            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // The where clause picks one DocNumber and grouping is by DocNumber, so at most
                // one row comes back, and only when the having clause holds. For example, lines
                // with POQty 10 and 5 and ReceivedQty 8 and 9 sum to 15 against 17, which gives
                // one row.
                cQuery = "select SUM(POQty),SUM(ReceivedQty) from Procurement.ReceivingReportDetailPO A where DocNumber ='" + SqlText(gp._DocNo) + "' "
                        + "group by DocNumber having  SUM(A.ReceivedQty) > SUM(A.POQty) ";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // Here any row means failure, the reverse of the stored procedure calls, where a
                // single row means valid.
                if (dt.Rows.Count > 0)
                {
                    // Assigned rather than appended, since this is the only message the method can
                    // produce.
                    cMsg = "Received Qty is greater than PO Qty  " + Environment.NewLine;
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Lets a receipt go above the PO quantity by a percentage taken from the item category,
        /// and reports only quantities beyond that allowance. Like the check above, it is not
        /// called from ReceivingReport_Submit and does not inspect gp first.
        /// </summary>
        public static string ReceivingReport_CheckThreshold(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Groups per item, color, class and size, and reaches Threshold by joining each
                // detail line to its item and the item to its category. The allowance is
                // SUM(POQty) * SUM(Threshold) / 100 over the group's joined rows: one line with
                // POQty 100 and Threshold 10 gives 10, so up to 110 received passes and 111 is
                // reported. The column named ReceivedQty holds that allowance, and RR holds the
                // received total.
                cQuery = " select DocNumber,A.ItemCode,ColorCode,ClassCode,SizeCode " +
                            " ,SUM(POQty) as POQty,SUM(ReceivedQty) as RR " +
                             " ,(SUM(A.POQty)  * SUM(Threshold) / 100) as ReceivedQty " +
                            " from Procurement.ReceivingReportDetailPO A " +
                            " inner join Masterfile.Item B " +
                            " on A.ItemCode = B.ITemCode " +
                            " inner join Masterfile.ItemCategory C " +
                            " on B.ItemCategoryCode = C.ItemCategoryCode " +
                            " where DocNumber = '"+SqlText(gp._DocNo)+"'" +
                            " group by DocNumber,A.ItemCode,ColorCode,ClassCode,SizeCode " +
                            " having  SUM(A.ReceivedQty) > SUM(A.POQty) + (SUM(A.POQty)  * SUM(Threshold) / 100)";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // Any group over its allowance yields one fixed message; the returned rows, which
                // name the items that exceeded, are not read.
                if (dt.Rows.Count > 0)
                {
                    cMsg = "Received Quantity is greater than threshold !" + Environment.NewLine;
                }
            }
            return cMsg;
        }

        /// <summary>
        /// Runs the field checks, ReceivingReport_Validate and sp_submit_ReceivingReport in that
        /// order. ReceivingReport_CheckPOVSRECEIVED and ReceivingReport_CheckThreshold are not
        /// called from here.
        /// </summary>
        public static string ReceivingReport_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Validation is skipped only by an early return above, so every nonzero Factor
                // passes through it.
                cMsg = ReceivingReport_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Same argument layout as the other submit procedures: DocNo, UserId, quoted
                // Factor, TransType.
                cQuery = "EXECUTE sp_submit_ReceivingReport '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery,gp._Connection);
                // One returned row means the report was submitted, and no text is returned.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region PURCHASE COST CHANGE
        /// <summary>
        /// Checks a purchase cost change through sp_validate_PurchaseCostChange, following the same
        /// field checks and row-count rule as the other Validate methods.
        /// </summary>
        public static string PurchaseCostChange_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Document number and transaction type are escaped and quoted.
                cQuery = "EXECUTE sp_validate_PurchaseCostChange '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // A single row means the cost change is valid.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }

        /// <summary>
        /// Field checks, then PurchaseCostChange_Validate, then sp_submit_PurchaseCostChange; each
        /// step runs only if the ones before left cMsg empty.
        /// </summary>
        public static string PurchaseCostChange_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Returns validation messages unchanged when there are any.
                cMsg = PurchaseCostChange_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Factor is quoted like the text arguments, for example '1'.
                cQuery = "EXECUTE sp_submit_PurchaseCostChange '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region PurchaseReturn
        /// <summary>
        /// Checks a purchase return through sp_validate_PurchaseReturn. It runs the query with
        /// Gears.RetriveData3, where most other sections use RetriveData2, and reads the result the
        /// same way.
        /// </summary>
        public static string PurchaseReturn_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cQuery = "EXECUTE sp_validate_PurchaseReturn '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                // Same arguments as the other validate calls. Only the retrieval method differs,
                // and the row-count rule below is unchanged.
                dt = Gears.RetriveData3(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, PurchaseReturn_Validate, then sp_submit_PurchaseReturn, with RetriveData3
        /// used for the submit call as well. Posting is a separate step in PurchaseReturn_Post.
        /// </summary>
        public static string PurchaseReturn_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Any text from validation stops the submit step.
                cMsg = PurchaseReturn_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                cQuery = "EXECUTE sp_submit_PurchaseReturn '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                // Run through RetriveData3, like the validate call above.
                dt = Gears.RetriveData3(cQuery,gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region PORevision
        /// <summary>
        /// Checks a PO revision through sp_validate_PORevision; PORevision_Submit depends on it
        /// returning an empty string.
        /// </summary>
        public static string PORevision_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Two quoted, escaped arguments.
                cQuery = "EXECUTE sp_validate_PORevision '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, PORevision_Validate, then sp_submit_PORevision, in that order.
        /// </summary>
        public static string PORevision_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cMsg = PORevision_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Passes DocNo, UserId, quoted Factor and TransType.
                cQuery = "EXECUTE sp_submit_PORevision '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region PORelease
        /// <summary>
        /// A single call to sp_PORelease with document number and user id. There is no Validate
        /// method for this step, and TransType and Factor are neither checked nor sent.
        /// </summary>
        public static string PORelease(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;

            // There is no early return here; the IsNullOrEmpty guard below has the same effect, so
            // a missing DocNo or UserId never reaches the procedure and both messages are
            // returned.
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            
            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Only two arguments, for example EXECUTE sp_PORelease 'DOC1','U1'.
                cQuery = "EXECUTE sp_PORelease '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // The procedure's single row means the release went through; with more rows, every
                // Msg is returned.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region ServiceOrder
        /// <summary>
        /// Checks a service order through sp_Validate_ServiceOrder and returns its messages, or
        /// empty when it passes.
        /// </summary>
        public static string ServiceOrder_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // The procedure name is written with a capital V here, and the same escaped
                // arguments follow it.
                cQuery = "EXECUTE sp_Validate_ServiceOrder'" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // More than one row means validation messages.
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, ServiceOrder_Validate, then sp_submit_ServiceOrder, each gated on cMsg
        /// being empty.
        /// </summary>
        public static string ServiceOrder_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cMsg = ServiceOrder_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Arguments follow the usual submit order, with Factor quoted.
                cQuery = "EXECUTE sp_submit_ServiceOrder'" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region ServiceOrderRevision
        /// <summary>
        /// Checks a service order revision through sp_Validate_ServiceOrderRevision.
        /// </summary>
        public static string ServiceOrderRevision_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Sends document number and transaction type.
                cQuery = "EXECUTE sp_Validate_ServiceOrderRevision'" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, ServiceOrderRevision_Validate, then sp_submit_ServiceOrderRevision.
        /// </summary>
        public static string ServiceOrderRevision_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cMsg = ServiceOrderRevision_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Same four-argument submit layout as the other document types.
                cQuery = "EXECUTE sp_submit_ServiceOrderRevision'" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion
       
        #region WIPIN
        /// <summary>
        /// Checks a WIP in document through sp_Validate_WIPIN.
        /// </summary>
        public static string WIPIN_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Two escaped, quoted arguments follow the procedure name.
                cQuery = "EXECUTE sp_Validate_WIPIN'" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, WIPIN_Validate, then sp_submit_WIPIN; a message from any step ends the
        /// method.
        /// </summary>
        public static string WIPIN_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;

            System.Data.DataTable dt;

            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cMsg = WIPIN_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Factor is quoted and sits third, between UserId and TransType.
                cQuery = "EXECUTE sp_submit_WIPIN'" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion
        
        #region WIPOUT
        /// <summary>
        /// Checks a WIP out document through sp_Validate_WIPOUT. WIPOUT_Submit calls it, while
        /// WIPOUT_Post runs without it.
        /// </summary>
        public static string WIPOUT_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cQuery = "EXECUTE sp_Validate_WIPOUT'" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // Reads the first column by position instead of by the name Msg, so the
                        // message comes from whatever column the procedure returns first.
                        cMsg += dr[0].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, WIPOUT_Validate, then sp_submit_WIPOUT. Unlike its validation step, this
        /// reads the submit result by the Msg column name.
        /// </summary>
        public static string WIPOUT_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;

            System.Data.DataTable dt;

            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cMsg = WIPOUT_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Same argument layout as the other submit calls.
                cQuery = "EXECUTE sp_submit_WIPOUT'" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region POST
        /// <summary>
        /// Posts general ledger entries for a WIP out document through sp_GLEntryWIPOUT. It needs a
        /// table name as well as the usual fields, and it does not call any Validate method.
        /// </summary>
        public static string WIPOUT_Post(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            
            System.Data.DataTable dtGLEntry;

            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            // Table is sent to the procedure as a quoted text argument, so it is required here and
            // not in the submit methods.
            if (string.IsNullOrEmpty(gp._Table))
            {
                cMsg += "Parameter Table Name must not be empty! " + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }

            //POST
            if (string.IsNullOrEmpty(cMsg))
            {
                // Unlike the submit calls, Factor goes after the final comma without quotes, for
                // example ...,'T',-1. The argument order is DocNo, UserId, Table, TransType,
                // Factor.
                cQuery = "EXECUTE sp_GLEntryWIPOUT'" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + SqlText(gp._Table) + "','" + SqlText(gp._TransType) + "'," + gp._Factor;
                dtGLEntry = Gears.RetriveData2(cQuery,gp._Connection);
                // Any returned row is reported here, not only two or more. The conditional yields
                // the same text as dr[0].ToString(), so a row whose first column is empty or
                // DBNull still adds a newline and makes cMsg non-empty.
                if (dtGLEntry.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dtGLEntry.Rows)
                    {
                        cMsg += (string.IsNullOrEmpty(dr[0].ToString()) ? "" : dr[0].ToString()) + Environment.NewLine;
                    }
                }
            }

            return cMsg;
        }
        /// <summary>
        /// Posts general ledger entries for a purchase return through sp_GLEntryPurchaseReturn,
        /// with the same required fields and result handling as WIPOUT_Post. It uses RetriveData2,
        /// while the purchase return validate and submit calls use RetriveData3.
        /// </summary>
        public static string PurchaseReturn_Post(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;

            System.Data.DataTable dtGLEntry;

            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._Table))
            {
                cMsg += "Parameter Table Name must not be empty! " + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }

            //POST
            if (string.IsNullOrEmpty(cMsg))
            {
                // Factor is appended unquoted after the transaction type, as in the other post
                // calls.
                cQuery = "EXECUTE sp_GLEntryPurchaseReturn '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + SqlText(gp._Table) + "','" + SqlText(gp._TransType) + "'," + gp._Factor;
                dtGLEntry = Gears.RetriveData2(cQuery, gp._Connection);
                // Every row's first column is appended, so even a single row produces output.
                if (dtGLEntry.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dtGLEntry.Rows)
                    {
                        cMsg += (string.IsNullOrEmpty(dr[0].ToString()) ? "" : dr[0].ToString()) + Environment.NewLine;
                    }
                }
            }

            return cMsg;
        }

        /// <summary>
        /// Calls sp_AutoAPVouchTranstype with document number, user id and transaction type.
        /// TransType is not checked, so a null one reaches the SQL as ''.
        /// </summary>
        public static string AutoCreateAPVouch(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;

            System.Data.DataTable dtValidate;

            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }

            //POST
            if (string.IsNullOrEmpty(cMsg))
            {
                // string.Format puts each escaped value between the quotes already in the
                // template, for example EXECUTE sp_AutoAPVouchTranstype 'DOC1','U1','T'.
                cQuery = string.Format("EXECUTE sp_AutoAPVouchTranstype '{0}','{1}','{2}'", SqlText(gp._DocNo), SqlText(gp._UserId), SqlText(gp._TransType));
                dtValidate = Gears.RetriveData2(cQuery, gp._Connection);
                // Uses the one-row-means-valid rule of the submit methods, not the any-row rule of
                // the post methods above.
                if (dtValidate.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dtValidate.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }

            return cMsg;
        }




        /// <summary>
        /// Same as AutoCreateAPVouch, but it calls sp_AutoAPVoucher_PO. TransType is likewise
        /// unchecked and becomes '' when null.
        /// </summary>
        public static string AutoCreateAPVouchPO(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;

            System.Data.DataTable dtValidate;

            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }

            //POST
            if (string.IsNullOrEmpty(cMsg))
            {
                // Three quoted arguments in the order DocNo, UserId, TransType.
                cQuery = string.Format("EXECUTE sp_AutoAPVoucher_PO '{0}','{1}','{2}'", SqlText(gp._DocNo), SqlText(gp._UserId), SqlText(gp._TransType));
                dtValidate = Gears.RetriveData2(cQuery, gp._Connection);
                // A single returned row means the procedure went through.
                if (dtValidate.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dtValidate.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }

            return cMsg;
        }



        #endregion
      
        #region CHARGE RECEIPT PO
        /// <summary>
        /// Checks a charge receipt through sp_validate_ChargeReceiptPO, following the usual field
        /// checks and row-count rule.
        /// </summary>
        public static string ChargeReceiptPO_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Document number and transaction type are escaped before being quoted.
                cQuery = "EXECUTE sp_validate_ChargeReceiptPO'" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, ChargeReceiptPO_Validate, then sp_submit_ChargeReceiptPO, each step gated
        /// on an empty cMsg.
        /// </summary>
        public static string ChargeReceiptPO_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Messages from validation are returned as they are and block the submit.
                cMsg = ChargeReceiptPO_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Factor is quoted as text, third of four arguments.
                cQuery = "EXECUTE sp_submit_ChargeReceiptPO'" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery,gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        #endregion

        #region NON INVENTORY
        /// <summary>
        /// Checks a non-inventory receiving report through sp_validate_ReceivingReportNonInv.
        /// </summary>
        public static string ReceivingReportNonInv_Validate(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter DocNumber must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty! " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // Sends document number and transaction type as quoted text.
                cQuery = "EXECUTE sp_validate_ReceivingReportNonInv '" + SqlText(gp._DocNo) + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Same quantity comparison as ReceivingReport_CheckPOVSRECEIVED, run against the
        /// non-inventory PO detail table. It returns one fixed message when received quantity
        /// exceeds PO quantity and empty otherwise.
        /// </summary>
        public static string ReceivingReportNonInv_CheckPOVSRECEIVED(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                // The filter and grouping on one DocNumber mean at most one row, which appears
                // only when the received total exceeds the PO total.
                cQuery = "select SUM(POQty),SUM(ReceivedQty) from Procurement.ReceivingReportNonInvDetailPO A where DocNumber ='" + SqlText(gp._DocNo) + "' "
                        + "group by DocNumber having  SUM(A.ReceivedQty) > SUM(A.POQty) ";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                // Any row is a failure here, the reverse of the procedure calls.
                if (dt.Rows.Count > 0)
                {
                    cMsg = "Received Qty is greater than PO Qty  " + Environment.NewLine;
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Field checks, ReceivingReportNonInv_Validate, then sp_submit_ReceivingReportNonInv. The
        /// quantity check above is not called from here.
        /// </summary>
        public static string ReceivingReportNonInv_Submit(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;
            System.Data.DataTable dt;
            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }


            //VALIDATE
            if (string.IsNullOrEmpty(cMsg))
            {
                cMsg = ReceivingReportNonInv_Validate(gp);
            }

            //SUBMIT
            if (string.IsNullOrEmpty(cMsg))
            {
                // Same argument order as the other submit calls: DocNo, UserId, quoted Factor,
                // TransType.
                cQuery = "EXECUTE sp_submit_ReceivingReportNonInv '" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + gp._Factor + "','" + SqlText(gp._TransType) + "'";
                dt = Gears.RetriveData2(cQuery, gp._Connection);
                if (dt.Rows.Count > 1)//1 MEANS VALID
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        cMsg += dr["Msg"].ToString() + Environment.NewLine;
                    }
                }
            }
            return cMsg;
        }
        /// <summary>
        /// Posts general ledger entries for a non-inventory receiving report through
        /// sp_GLEntryReceivingReportNonInv. It needs DocNo, UserId, Table, TransType and a nonzero
        /// Factor, and calls no Validate method.
        /// </summary>
        public static string ReceivingReportNI_Post(GearsParameter gp)
        {
            string cMsg = "";
            string cQuery;

            System.Data.DataTable dtGLEntry;

            if (string.IsNullOrEmpty(gp._DocNo))
            {
                cMsg += "Parameter Docno must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._UserId))
            {
                cMsg += "Parameter UserID must not be empty!" + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._Table))
            {
                cMsg += "Parameter Table Name must not be empty! " + Environment.NewLine;
            }
            if (string.IsNullOrEmpty(gp._TransType))
            {
                cMsg += "Parameter Transtype must not be empty!" + Environment.NewLine;
            }
            if (gp._Factor == 0)
            {
                cMsg += "Parameter Factor must be 1 or -1 " + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(cMsg))
            { return cMsg; }

            //POST
            if (string.IsNullOrEmpty(cMsg))
            {
                // Factor is unquoted after the final comma, matching the other post calls.
                cQuery = "EXECUTE sp_GLEntryReceivingReportNonInv'" + SqlText(gp._DocNo) + "','" + SqlText(gp._UserId) + "','" + SqlText(gp._Table) + "','" + SqlText(gp._TransType) + "'," + gp._Factor;
                dtGLEntry = Gears.RetriveData2(cQuery, gp._Connection);
                // Any returned row adds a line, so a row with an empty first column still leaves
                // cMsg holding a newline.
                if (dtGLEntry.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dtGLEntry.Rows)
                    {
                        cMsg += (string.IsNullOrEmpty(dr[0].ToString()) ? "" : dr[0].ToString()) + Environment.NewLine;
                    }
                }
            }

            return cMsg;
        }
        #endregion
    }
}
