using System;
using GearsLibrary;
using GearsProcurement;
using Xunit;
using GearsParameter = GearsLibrary.Gears.GearsParameter;

namespace GearsProcurement.Tests
{
    public class GProcurementTests
    {
        static readonly string Connection = Environment.GetEnvironmentVariable("GEARS_CONNECTION")
            ?? "Host=localhost;Username=postgres;Password=postgres;Database=gears";

        // Inserts a document header of its own number and returns the parameter a caller fills for it.
        static GearsParameter NewDocument(string transType, string submittedBy = null)
        {
            string docNo = transType + "-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Gears.RetriveData2("insert into Procurement.Document (DocNumber, TransType, SubmittedBy) values ('" + docNo + "','" + transType + "',"
                + (submittedBy == null ? "null" : "'" + submittedBy + "'") + ")", Connection);
            return new GearsParameter { _DocNo = docNo, _UserId = "tester", _TransType = transType, _Factor = 1, _Connection = Connection };
        }

        static string Column(GearsParameter gp, string column)
        {
            return Gears.RetriveData2("select " + column + " from Procurement.Document where DocNumber = '" + gp._DocNo + "'", Connection).Rows[0][0].ToString();
        }

        [Fact]
        public void PurchaseRequest_Submit_SubmitsOnceThenUnsubmits()
        {
            GearsParameter gp = NewDocument("PR");
            Assert.Equal("", GProcurement.PurchaseRequest_Submit(gp));
            Assert.Equal("tester", Column(gp, "SubmittedBy"));
            Assert.Equal(gp._DocNo + Environment.NewLine + "Document is already submitted" + Environment.NewLine, GProcurement.PurchaseRequest_Submit(gp));
            gp._Factor = -1;
            Assert.Equal("", GProcurement.PurchaseRequest_Submit(gp));
            Assert.Equal("", Column(gp, "SubmittedBy"));
        }
    }
}
