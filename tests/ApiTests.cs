/*
 * Integration tests that host the whole app in memory through WebApplicationFactory, post JSON to
 * the Date and SendMail endpoints and compare the raw reply text. Helpers serialize bodies, look
 * dates up by their string through the day endpoint, and add a date and then recover its id. Each
 * test uses fresh GUID strings so that tests sharing one database never match each other's rows.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Welveto.Tests
{
    public class ApiTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly HttpClient _client;

        static ApiTests()
        {
            // Each run starts on an empty database, so that "all" can be checked page by page.
            File.Delete("welveto.db");
        }

        public ApiTests(WebApplicationFactory<Program> factory)
        {
            _client = factory.CreateClient();
        }

        /// <summary>
        /// Returns the body whatever the status code, so callers can compare text such as "true" or
        /// an error message.
        /// </summary>
        private async Task<string> Post(string url, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = await _client.PostAsync(url, content);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Sends the date strings as Lists and parses the reply, an array of the matching dates.
        /// </summary>
        private async Task<JToken> Day(params string[] dates)
        {
            return JToken.Parse(await Post("api/Date/day", new { Lists = dates }));
        }

        /// <summary>
        /// The add must answer "true". The id is then read back by querying the same string, since
        /// the add returns no id.
        /// </summary>
        private async Task<int> AddDate(string date, int cardinalNumber)
        {
            Assert.Equal("true", await Post("api/Date/add", new { Date = date, Day = 2, Month = 3, Year = 1405, CardinalNumber = cardinalNumber }));
            return (int)(await Day(date))[0]["id"];
        }

        [Fact]
        public async Task AddStoresADateOnce()
        {
            var date = Guid.NewGuid().ToString();
            await AddDate(date, 1);
            // A second add of the same string answers "false", even with other fields left out,
            // and the stored row stays single.
            Assert.Equal("false", await Post("api/Date/add", new { Date = date }));
            Assert.Single(await Day(date));
        }

        [Fact]
        public async Task AllListsHighestCardinalNumberFirstAPageAtATime()
        {
            var high = Guid.NewGuid().ToString();
            var next = Guid.NewGuid().ToString();
            // From an empty database, these values lie above every cardinal number the other tests
            // store. Pages 0 and 1 of size 1 must therefore hold exactly these two dates, highest
            // first.
            await AddDate(next, int.MaxValue - 1);
            await AddDate(high, int.MaxValue);
            var first = JArray.Parse(await Post("api/Date/all", new { Page = 0, Size = 1 }));
            var second = JArray.Parse(await Post("api/Date/all", new { Page = 1, Size = 1 }));
            Assert.Equal(high, (string)Assert.Single(first)["date"]);
            Assert.Equal(next, (string)Assert.Single(second)["date"]);
        }

        [Fact]
        public async Task EditAddsAndChangesTimesAndAnswersErrorForUnknownDate()
        {
            var date = Guid.NewGuid().ToString();
            var id = await AddDate(date, 1);
            // With ID 0, the edit is expected to insert a new time row for this date.
            var added = new { ID = 0, Name = "count", DateId = id, InputNumber = 4, CardinalNumber = 1 };
            Assert.Equal("true", await Post("api/Date/edit/" + id, new { Lists = new[] { added } }));
            var time = Assert.Single((await Day(date))[0]["numberOfTimes"]);
            Assert.Equal(4, (int)time["inputNumber"]);

            // Only ID and InputNumber are sent; the date should still have one row, now holding 9.
            var changed = new { ID = (int)time["id"], InputNumber = 9 };
            Assert.Equal("true", await Post("api/Date/edit/" + id, new { Lists = new[] { changed } }));
            Assert.Equal(9, (int)Assert.Single((await Day(date))[0]["numberOfTimes"])["inputNumber"]);

            // An id with no date must give non-empty text other than "true".
            var unknown = await Post("api/Date/edit/" + int.MaxValue, new { Lists = new object[0] });
            Assert.NotEqual("true", unknown);
            Assert.NotEmpty(unknown);
        }

        [Fact]
        public async Task GetByIdGivesTheDateWithItsTimesByName()
        {
            var id = await AddDate(Guid.NewGuid().ToString(), 1);
            // These are stored as "b" and then "a", so the expected "a", "b" order shows that the
            // reply sorts times by name.
            var times = new[]
            {
                new { ID = 0, Name = "b", DateId = id, InputNumber = 1, CardinalNumber = 1 },
                new { ID = 0, Name = "a", DateId = id, InputNumber = 2, CardinalNumber = 2 }
            };
            Assert.Equal("true", await Post("api/Date/edit/" + id, new { Lists = times }));
            // Get by id answers with an array holding the one date.
            var date = Assert.Single(JArray.Parse(await _client.GetStringAsync("api/Date/" + id)));
            Assert.Equal(id, (int)date["id"]);
            Assert.Equal(new[] { "a", "b" }, date["numberOfTimes"].Select(t => (string)t["name"]));
        }

        [Fact]
        public async Task DayGivesTheDatesInTheList()
        {
            var low = Guid.NewGuid().ToString();
            var high = Guid.NewGuid().ToString();
            await AddDate(low, 1);
            await AddDate(high, 2);
            await AddDate(Guid.NewGuid().ToString(), 3);
            // The unstored string is dropped, and the matches come back by cardinal number
            // descending: high (2) before low (1).
            var dates = await Day(low, high, "not stored");
            Assert.Equal(new[] { high, low }, dates.Select(d => (string)d["date"]));
            // Month 3 is the fixed value that AddDate stores.
            Assert.Equal(3, (int)dates[0]["month"]);
        }

        [Fact]
        public async Task SendMailsToAnAddressAndAnswersErrorForOther()
        {
            // A valid address must answer "true", while an unparsable one must answer with
            // non-empty error text.
            Assert.Equal("true", await Post("api/SendMail/send", new { _to = "someone@example.com" }));
            var refused = await Post("api/SendMail/send", new { _to = "not an address" });
            Assert.NotEqual("true", refused);
            Assert.NotEmpty(refused);
        }
    }
}
