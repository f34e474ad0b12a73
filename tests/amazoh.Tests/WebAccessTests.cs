/*
 * Tests webaccess against test items: keyword search, item lookup, cart creation, image download
 * and request signing. xUnit makes a new class instance for each test, so the constructor and
 * Dispose run Stand.Settings before each test and Stand.Clean after it. Some tests change
 * Common.Proxy or read the log file, and that state outlives any single webaccess object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using AmazonProductLookup;
using Xunit;

namespace amazoh.Tests
{
    public class WebAccessTests : IDisposable
    {
        public WebAccessTests()
        {
            Stand.Settings();
        }

        public void Dispose()
        {
            Stand.Clean();
        }

        [Fact]
        public void SearchMatchesAllKeywordsAndCategory()
        {
            // Every keyword must appear in the name, and each hit comes back as the ASIN, a tab,
            // then the name.
            Assert.Equal("B000TEST02\tポータブル ゲーム機 本体", new webaccess().ItemSearchKeyWord("ゲーム 本体"));
            // When several items match, their lines are joined by a newline.
            Assert.Equal("B000TEST03\tゲーム ソフト 新作 限定版\nB000TEST05\t高級 腕時計 限定モデル", new webaccess().ItemSearchKeyWord("限定"));
            // Naming a category narrows the search, here to no items, and no match gives an empty
            // string rather than null.
            Assert.Equal("", new webaccess().ItemSearchKeyWord("限定", "Books"));
        }

        [Fact]
        public void LookupReadsTheItemAndAnUnknownAsinReadsNothing()
        {
            webaccess wa = new webaccess();
            wa.GetData("B000TEST04");
            Assert.Equal("B000TEST04", wa.ASIN);
            Assert.Equal("電子 キーボード 61鍵", wa.Name);
            Assert.Equal("12800", wa.Price);
            Assert.Equal("在庫切れ", wa.Availability);
            Assert.EndsWith("/dp/B000TEST04", wa.DetailPageURL);
            Assert.EndsWith("/images/B000TEST04.jpg", wa.LargeImage);

            webaccess none = new webaccess();
            // An unknown ASIN leaves ASIN empty instead of throwing.
            none.GetData("B000NOTHERE");
            Assert.Equal("", none.ASIN);
        }

        [Fact]
        public void CartGivesThePurchaseUrlAndTotal()
        {
            webaccess wa = new webaccess();
            wa.GetData("B000TEST01");
            // CreateCart gives a cart id, and GetCartUrl turns it into a purchase link that
            // carries the ASIN and quantity.
            string url = wa.GetCartUrl(wa.CreateCart(wa.ASIN, "2"));
            Assert.Contains("cart-id=", url);
            Assert.Contains("ASIN=B000TEST01&Quantity=2", url);
            Assert.Equal("4960", wa.Price);

            // With the service out of reach the cart gives "" after its retries, as polling expects.
            Common.Proxy = "127.0.0.1:9";
            Assert.Equal("", wa.CreateCart(wa.ASIN, "1"));
        }

        [Fact]
        public void PictureDownloadThatKeepsFailingEnds()
        {
            webaccess wa = new webaccess();
            wa.ASIN = "B000TEST01";
            wa.LargeImage = "http://ecs.amazonaws.jp/nothere.jpg";
            // ThreadGetImage is private and static, so reflection calls it with the webaccess
            // object as its thread argument.
            Thread thread = new Thread(obj => typeof(webaccess).GetMethod("ThreadGetImage", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { obj }));
            // A background thread cannot keep the test process alive if the download never ends.
            thread.IsBackground = true;
            thread.Start(wa);
            // The test passes only if the retries on the missing image stop within 20 seconds.
            Assert.True(thread.Join(TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void RequestSignedWithAnotherKeyIsRefused()
        {
            IDictionary<string, string> param = new Dictionary<string, string>();
            param["Service"] = "AWSECommerceService";
            param["Operation"] = "ItemLookup";
            param["ItemId"] = "B000TEST01";
            // A signature made with a different secret key does not match, so the service refuses
            // the request.
            string url = new SignedRequestHelper("YOUR_AWS_ACCESS_KEY_ID", "ANOTHER_SECRET_KEY", "ecs.amazonaws.jp").Sign(param);
            Assert.Equal("", new webaccess().GetHtml(url));
            // GetHtml returns an empty string on the HTTP error and writes the error to
            // amazoh.Log, which is read as code page 932.
            Assert.Contains("(403) Forbidden", File.ReadAllText(Stand.File("amazoh.Log"), System.Text.Encoding.GetEncoding(932)));
        }
    }
}
