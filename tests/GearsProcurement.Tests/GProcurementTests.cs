/*
 * Exercises the procurement routines of GProcurement against a live PostgreSQL database named by
 * GEARS_CONNECTION, or a fallback connection string. Each test inserts its own
 * Procurement.Document rows through NewDocument, calls a routine directly or by name through Call,
 * then reads columns back with Query. Each routine takes one GearsParameter and returns a string:
 * empty on success, otherwise messages that each end in Environment.NewLine, often after a line
 * holding the document number. Tests share only the database and the static connection string, and
 * the random document numbers keep their rows apart.
 */
using System;
using GearsLibrary;
using GearsProcurement;
using Xunit;
using GearsParameter = GearsLibrary.Gears.GearsParameter;

namespace GearsProcurement.Tests
{
    public class GProcurementTests
    {
        /// <summary>
        /// This is read once, when the class is first used, so every test in a run targets the same
        /// database.
        /// </summary>
        static readonly string Connection = Environment.GetEnvironmentVariable("GEARS_CONNECTION")
            ?? "Host=localhost;Username=postgres;Password=postgres;Database=gears";
        /// <summary>
        /// Expected messages end each line with the platform newline, so the comparisons follow the
        /// operating system the tests run on.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        // Inserts a document header of its own number and returns the parameter a caller fills for it.
        static GearsParameter NewDocument(string transType, string submittedBy = null, string prefix = "")
        {
            // The number is the prefix, the type, a dash and the first 12 hex digits of a new
            // GUID; format "N" drops the dashes, so all 12 characters are digits. A null
            // submittedBy is written as SQL null, which leaves the document unsubmitted.
            string docNo = prefix + transType + "-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Query("insert into Procurement.Document (DocNumber, TransType, SubmittedBy) values (" + Quote(docNo) + "," + Quote(transType) + ","
                + (submittedBy == null ? "null" : Quote(submittedBy)) + ")");
            return new GearsParameter { _DocNo = docNo, _UserId = "tester", _TransType = transType, _Factor = 1, _Table = "T", _Connection = Connection };
        }

        /// <summary>
        /// Builds a SQL string literal by doubling each single quote: O'Brien becomes 'O''Brien'. A
        /// null value throws on Replace.
        /// </summary>
        static string Quote(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when no row comes back. A
        /// database null arrives as DBNull, whose text is "". Callers also use this for inserts and
        /// ignore the result.
        /// </summary>
        static string Query(string query)
        {
            System.Data.DataTable dt = Gears.RetriveData2(query, Connection);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// Finds a public static method of GProcurement by name and invokes it with gp as its only
        /// argument. A misspelt name makes GetMethod return null, so Invoke throws.
        /// </summary>
        static string Call(string method, GearsParameter gp)
        {
            return (string)typeof(GProcurement).GetMethod(method).Invoke(null, new object[] { gp });
        }

        // Each X_Submit validates (X_Validate), then submits.
        [Theory]
        [InlineData("PurchaseRequest")]
        [InlineData("Quotation")]
        [InlineData("PurchaseOrder")]
        [InlineData("PORevision")]
        [InlineData("ReceivingReport")]
        [InlineData("PurchaseCostChange")]
        [InlineData("PurchaseReturn")]
        [InlineData("ServiceOrder")]
        [InlineData("ServiceOrderRevision")]
        [InlineData("WIPIN")]
        [InlineData("WIPOUT")]
        [InlineData("ChargeReceiptPO")]
        [InlineData("ReceivingReportNonInv")]
        public void Submit_SubmitsOnceThenUnsubmits(string job)
        {
            GearsParameter gp = NewDocument(job);
            string submittedBy = "select SubmittedBy from Procurement.Document where DocNumber = " + Quote(gp._DocNo);
            // A first submit with factor 1 returns "" and records the caller's user id in
            // SubmittedBy.
            Assert.Equal("", Call(job + "_Submit", gp));
            Assert.Equal("tester", Query(submittedBy));
            // A repeat submit is refused with the document number line followed by the message.
            Assert.Equal(gp._DocNo + NL + "Document is already submitted" + NL, Call(job + "_Submit", gp));
            // Factor -1 unsubmits; the later "" check also matches a null column, because of how
            // Query renders DBNull.
            gp._Factor = -1;
            Assert.Equal("", Call(job + "_Submit", gp));
            Assert.Equal("", Query(submittedBy));
        }

        [Fact]
        public void Submit_ReturnsTheValidationMessageForAMissingDocument()
        {
            // This number is never inserted, so validation stops at the lookup, and _Table is left
            // null.
            GearsParameter gp = new GearsParameter { _DocNo = "SO-MISSING", _UserId = "tester", _TransType = "SO", _Factor = 1, _Connection = Connection };
            Assert.Equal("SO-MISSING" + NL + "Document not found" + NL, GProcurement.ServiceOrder_Submit(gp));
        }

        [Fact]
        public void Submit_EscapesAQuoteInTheDocumentNumber()
        {
            // The number becomes "O'Brien-PR-…", so the submit succeeds only if the apostrophe is
            // escaped in the routine's SQL.
            GearsParameter gp = NewDocument("PR", null, "O'Brien-");
            Assert.Equal("", GProcurement.PurchaseRequest_Submit(gp));
            Assert.Equal("tester", Query("select SubmittedBy from Procurement.Document where DocNumber = " + Quote(gp._DocNo)));
        }

        [Fact]
        public void PORelease_ReleasesASubmittedOrderOnce()
        {
            // The order is created with SubmittedBy already set, so it counts as submitted, and a
            // second release is refused.
            GearsParameter gp = NewDocument("PO", "tester");
            Assert.Equal("", GProcurement.PORelease(gp));
            Assert.Equal("tester", Query("select ReleasedBy from Procurement.Document where DocNumber = " + Quote(gp._DocNo)));
            Assert.Equal(gp._DocNo + NL + "Document is already released" + NL, GProcurement.PORelease(gp));
        }

        [Theory]
        [InlineData("ReceivingReport_CheckPOVSRECEIVED", "Procurement.ReceivingReportDetailPO (DocNumber, ItemCode, POQty, ReceivedQty)", "'I1',")]
        [InlineData("ReceivingReportNonInv_CheckPOVSRECEIVED", "Procurement.ReceivingReportNonInvDetailPO (DocNumber, POQty, ReceivedQty)", "")]
        public void CheckPOVSRECEIVED_ComparesTheDocumentsTotals(string method, string table, string itemCode)
        {
            GearsParameter over = NewDocument("RR");
            GearsParameter within = NewDocument("RR");
            // Over: PO 10+5=15 and received 8+8=16, so the totals exceed. The non-inventory table
            // has no ItemCode column, which is why itemCode is empty for it.
            Query("insert into " + table + " values (" + Quote(over._DocNo) + "," + itemCode + "10,8), (" + Quote(over._DocNo) + "," + itemCode + "5,8)");
            // Within: PO 15 and received 12+3=15, which is not greater, even though the first line
            // alone exceeds its PO quantity.
            Query("insert into " + table + " values (" + Quote(within._DocNo) + "," + itemCode + "10,12), (" + Quote(within._DocNo) + "," + itemCode + "5,3)");
            Assert.Equal("Received Qty is greater than PO Qty  " + NL, Call(method, over));
            Assert.Equal("", Call(method, within));
        }

        [Fact]
        public void ReceivingReport_CheckThreshold_AllowsTheCategorysPercentOverThePOQty()
        {
            GearsParameter over = NewDocument("RR");
            GearsParameter within = NewDocument("RR");
            // The unique document number doubles as the category and item code, so these rows
            // cannot clash with other runs.
            string item = over._DocNo;
            Query("insert into Masterfile.ItemCategory values (" + Quote(item) + ", 10)");
            Query("insert into Masterfile.Item values (" + Quote(item) + "," + Quote(item) + ")");
            // The category allows 10 percent, so a PO quantity of 100 gives a limit of 110.
            // Receiving 111 fails, and 110 on the next line passes, so the bound is inclusive.
            Query("insert into Procurement.ReceivingReportDetailPO values (" + Quote(over._DocNo) + "," + Quote(item) + ",'C','K','S',100,111)");
            Query("insert into Procurement.ReceivingReportDetailPO values (" + Quote(within._DocNo) + "," + Quote(item) + ",'C','K','S',100,110)");
            Assert.Equal("Received Quantity is greater than threshold !" + NL, GProcurement.ReceivingReport_CheckThreshold(over));
            Assert.Equal("", GProcurement.ReceivingReport_CheckThreshold(within));
        }

        [Theory]
        [InlineData("WIPOUT_Post")]
        [InlineData("PurchaseReturn_Post")]
        [InlineData("ReceivingReportNI_Post")]
        public void Post_PostsOnlyASubmittedDocument(string method)
        {
            GearsParameter submitted = NewDocument("GL", "tester");
            Assert.Equal("", Call(method, submitted));
            Assert.Equal("tester", Query("select PostedBy from Procurement.Document where DocNumber = " + Quote(submitted._DocNo)));
            // Only a document with SubmittedBy set posts; this message carries no document number
            // line.
            Assert.Equal("Document is not submitted" + NL, Call(method, NewDocument("GL")));
        }

        [Theory]
        [InlineData("AutoCreateAPVouch")]
        [InlineData("AutoCreateAPVouchPO")]
        public void AutoCreateAPVouch_CreatesOneVoucher(string method)
        {
            GearsParameter gp = NewDocument("RR", "tester");
            Assert.Equal("", Call(method, gp));
            // The voucher is found by a ReferenceNumber equal to the receiving document's number,
            // and a second call is refused.
            Assert.Equal("tester", Query("select AddedBy from Accounting.APVoucher where ReferenceNumber = " + Quote(gp._DocNo)));
            Assert.Equal(gp._DocNo + NL + "AP voucher already exists" + NL, Call(method, gp));
        }

        // The parameters are checked before any query: the connection here leads nowhere.
        [Theory]
        [InlineData("PurchaseOrder_Validate", "", "U", "PO", 1, "T", "Parameter DocNumber must not be empty!")]
        [InlineData("WIPIN_Submit", "D", "U", "WI", 0, "T", "Parameter Factor must be 1 or -1 ")]
        [InlineData("PurchaseReturn_Post", "D", "U", "PR", 1, "", "Parameter Table Name must not be empty! ")]
        [InlineData("PORelease", "D", "", "PO", 1, "T", "Parameter UserID must not be empty!")]
        [InlineData("AutoCreateAPVouchPO", "", "U", "RR", 1, "T", "Parameter Docno must not be empty!")]
        public void EveryKindOfCall_ChecksItsParametersFirst(string method, string docNo, string userId, string transType, int factor, string table, string message)
        {
            // Each case breaks exactly one parameter rule. Messages differ per routine in wording
            // and trailing spaces ("Docno" against "DocNumber"), so they are matched verbatim.
            GearsParameter gp = new GearsParameter { _DocNo = docNo, _UserId = userId, _TransType = transType, _Factor = factor, _Table = table, _Connection = null };
            Assert.Equal(message + NL, Call(method, gp));
        }
    }
}
