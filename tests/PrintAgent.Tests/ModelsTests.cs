/*
 * Checks the model helpers without the server or the app: country names looked up by code, street
 * addresses joined from number and name, commodity text and totals, and which members survive a
 * JSON round trip. The assembly attribute here turns off parallel runs for every test class, since
 * the other tests share static Settings, environment variables and the console.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PrintAgent.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrintAgent.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void CountryName_LooksUpUpperCaseCodesOnly()
        {
            Assert.Equal("NEW ZEALAND", GeoHelper.CountryName("NZ"));
            Assert.Equal("UNITED KINGDOM", new Address { CountryCode = "GB" }.CountryName);
            // An upper-case name comes back as given, while lower or mixed case, an unknown code,
            // null and empty all give an empty string.
            Assert.Equal("FRANCE", GeoHelper.CountryName("FRANCE"));
            Assert.Equal(string.Empty, GeoHelper.CountryName("gb"));
            Assert.Equal(string.Empty, GeoHelper.CountryName("New Zealand"));
            Assert.Equal(string.Empty, GeoHelper.CountryName("QQ"));
            Assert.Equal(string.Empty, GeoHelper.CountryName(null));
            Assert.Equal(string.Empty, GeoHelper.CountryName(""));
        }

        [Fact]
        public void StreetAddress_JoinsNumberOnce()
        {
            var contact = new Contact { Name = "Depot" };
            contact.Address.StreetNo = "12";
            contact.Address.StreetName = "High St";
            Assert.Equal("12 High St", contact.Address.StreetAddress);
            // With no country code set, the address reads as New Zealand.
            Assert.Equal("NEW ZEALAND", contact.Address.CountryName);

            // A street name that already starts with the number doesn't get it twice.
            contact.Address.StreetName = "12 High St";
            Assert.Equal("12 High St", contact.Address.StreetAddress);

            // Setting the whole address clears StreetNo, so the number isn't added again.
            contact.Address.StreetAddress = "5 Low Rd";
            Assert.Equal(string.Empty, contact.Address.StreetNo);
            Assert.Equal("5 Low Rd", contact.Address.StreetAddress);
        }

        [Fact]
        public void CommoditiesText_OneLineEachAndTotals()
        {
            var label = new LabelDetail();
            Assert.Equal(string.Empty, label.CommoditiesText);
            // A null list gives empty text, just as an empty one does.
            label.Commodities = null;
            Assert.Equal(string.Empty, label.CommoditiesText);

            var shoes = new LabelDetail.Commodity { Desc = "Shoes", UnitValue = 2.50m, UnitWeightKg = 0.25m, Units = 4 };
            label.Commodities = new List<LabelDetail.Commodity> { shoes, new LabelDetail.Commodity() };
            // There is one line per commodity, each ending in NewLine; the blank commodity adds an
            // empty line.
            Assert.Equal("Shoes" + System.Environment.NewLine + System.Environment.NewLine, label.CommoditiesText);
            // 2.50 × 4 units = 10.00, and 0.25 kg × 4 = 1.00.
            Assert.Equal(10.00m, shoes.TotalValue);
            Assert.Equal(1.00m, shoes.TotalWeight);
        }

        [Fact]
        public void DataContracts_CarryOnlyDataMembersThroughJson()
        {
            var json = JsonConvert.SerializeObject(new PrintAgentPrinter { Id = 3, PrinterPath = "Label_Printer", SiteId = 9, Rotate = true });
            Assert.Contains("\"PrinterPath\":\"Label_Printer\"", json);
            // Only data members travel: SiteId isn't written, so it reads back as 0, while the
            // agent's SiteId, 7, does round trip below.
            Assert.DoesNotContain("SiteId", json);
            Assert.Equal(0, JsonConvert.DeserializeObject<PrintAgentPrinter>(json).SiteId);

            var response = new AuthenticateResponse
            {
                IsAuthenticated = true,
                Token = "t",
                Agent = new PrintAgent.Models.PrintAgent { Id = 2, SiteId = 7, AgentName = "mac", Printers = new List<PrintAgentPrinter> { new PrintAgentPrinter { Id = 3, Rotate = true } } }
            };
            var back = JsonConvert.DeserializeObject<AuthenticateResponse>(JsonConvert.SerializeObject(response));
            Assert.True(back.IsAuthenticated);
            Assert.Equal("t", back.Token);
            Assert.Equal(7, back.Agent.SiteId);
            Assert.Equal("mac", back.Agent.AgentName);
            Assert.True(back.Agent.Printers[0].Rotate);
        }
    }
}
