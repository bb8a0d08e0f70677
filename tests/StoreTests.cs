/*
 * Tests the store screen's purchase flow. An unapproved buy reports "purchase fail", grants
 * nothing and ignores repeats for 181 frames. An approved buy posts productId and token to a local
 * receipt server, and only a "true" answer grants and logs one M_AppsFlyer event. Passing false as
 * the third buy argument grants without contacting the receipt URL, and RestorePurchases empties
 * StoreStandIn's transaction log.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Percent;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	static IapManager Open()
	{
		Screens.Open("store");
		Engine.Step();
		return Play.Find<IapManager>();
	}

	[Fact]
	public void PurchaseAnswersUnpaidAndGrantsNothing()
	{
		IapManager iap = Open();
		bool? granted = null;
		iap.IapProducts[0].onPurchaseProcessComplete.AddListener(ok => granted = ok);
		iap.buy(0);
		Assert.Equal("purchase fail", iap.label.text);
		Assert.True(iap.loadingLabel.activeSelf);
		Assert.Null(granted);

		// A second buy within three seconds is ignored; after them it goes to the store again.
		iap.label.text = "";
		iap.buy(0);
		Assert.Equal("", iap.label.text);
		Play.Frames(181);
		iap.buy(0);
		Assert.Equal("purchase fail", iap.label.text);
		Assert.Null(granted);
	}

	/// <summary>A receipt server on this machine that answers every post with answer.</summary>
	static HttpListener Serve(string answer, string[] posted, out string url)
	{
		// Binding port 0 lets the system pick a free port, which is read and released before
		// HttpListener claims it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		url = "http://127.0.0.1:" + port + "/receipt/";
		server.Prefixes.Add(url);
		server.Start();
		Task.Run(() =>
		{
			// GetContext runs once, so each server answers exactly one post. The URL-decoded body
			// lands in posted[0] for the test to inspect.
			HttpListenerContext c = server.GetContext();
			posted[0] = WebUtility.UrlDecode(new StreamReader(c.Request.InputStream).ReadToEnd());
			using (StreamWriter w = new StreamWriter(c.Response.OutputStream))
				w.Write(answer);
		});
		return server;
	}

	[Theory]
	[InlineData("true", true)]
	[InlineData("false", false)]
	public void ApprovedPurchaseIsCheckedWithTheReceiptServer(string answer, bool grants)
	{
		string[] posted = new string[1];
		using HttpListener server = Serve(answer, posted, out string url);
		IapManager iap = Open();
		iap.receiptUrl = url;
		bool? granted = null;
		iap.IapProducts[0].onPurchaseProcessComplete.AddListener(ok => granted = ok);
		// Events are cleared so the final count reflects only this purchase.
		M_AppsFlyer.Instance.events.Clear();

		StoreStandIn.Approve("gem_small");
		iap.buy(0);
		// Two frames are enough for the post and the answer to be handled.
		Play.Frames(2);
		Assert.Contains("\"productId\":\"gem_small\",\"token\":\"token-", posted[0]);
		Assert.Equal(grants ? true : null, granted);
		Assert.Equal(grants ? "purchase success" : "loading", iap.label.text);
		Assert.Equal(grants ? 1 : 0, M_AppsFlyer.Instance.events.Count);
	}

	[Fact]
	public void ApprovedPurchaseWithoutReceiptCheckGrantsAndRestoreClearsTheLog()
	{
		IapManager iap = Open();
		// The URL points at a port expected to refuse connections, so a grant here shows the
		// receipt server was never consulted.
		iap.receiptUrl = "http://127.0.0.1:9/unreachable";
		BoolEvent done = new BoolEvent();
		bool? granted = null;
		done.AddListener(ok => granted = ok);
		StoreStandIn.Approve("gem_large");
		iap.buy(1, done, false);
		Assert.True(granted);
		Assert.Equal("purchase success", iap.label.text);
		Assert.NotEmpty(StoreStandIn.transactionLog);

		iap.RestorePurchases();
		Assert.Empty(StoreStandIn.transactionLog);
	}
}
