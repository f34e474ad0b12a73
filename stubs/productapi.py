#!/usr/bin/env python3
"""Stand-in for the store's product API (ItemSearch, ItemLookup, CartCreate), its item
pictures and detail pages. The program reaches it through its Proxy setting, so requests
arrive as absolute URIs and any host name is answered here. Each API request's signature is
checked with the key pair that webaccess holds (403 when it does not match); answers come
from catalog.tsv beside this file. Usage: productapi.py PORT
"""
import base64, hashlib, hmac, itertools, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, quote, urlsplit
from xml.sax.saxutils import escape

ACCESS_KEY, SECRET_KEY = "YOUR_AWS_ACCESS_KEY_ID", "YOUR_AWS_SECRET_KEY"
HERE = os.path.dirname(os.path.abspath(__file__))
FIELDS = ("asin", "title", "index", "price", "availability")
with open(os.path.join(HERE, "catalog.tsv"), encoding="utf-8") as f:
    CATALOG = [dict(zip(FIELDS, line.rstrip("\n").split("\t"))) for line in f if line.strip() and not line.startswith("#")]
with open(os.path.join(HERE, "blank.jpg"), "rb") as f:
    PICTURE = f.read()
CART_IDS = itertools.count(1)


def signature(host, params):
    """Base64(HMAC-SHA256) of the canonical request: parameters sorted by name in byte order,
    percent-encoded per RFC 3986."""
    query = "&".join(quote(k, safe="") + "=" + quote(v, safe="")
                     for k, v in sorted(params.items(), key=lambda kv: kv[0].encode()))
    digest = hmac.new(SECRET_KEY.encode(), f"GET\n{host}\n/onca/xml\n{query}".encode(), hashlib.sha256).digest()
    return base64.b64encode(digest).decode()


def item_xml(host, item, large):
    xml = f"<Item><ASIN>{item['asin']}</ASIN>"
    if large:
        xml += f"<DetailPageURL>http://{host}/dp/{item['asin']}</DetailPageURL>"
        for size in ("Small", "Medium", "Large"):
            xml += f"<{size}Image><URL>http://{host}/images/{item['asin']}.jpg</URL></{size}Image>"
    xml += f"<ItemAttributes><Title>{escape(item['title'])}</Title></ItemAttributes>"
    if large:
        xml += ("<Offers><Offer><OfferListing><Price><Amount>{0}</Amount><CurrencyCode>JPY</CurrencyCode>"
                "</Price><Availability>{1}</Availability></OfferListing></Offer></Offers>").format(
                    item["price"], escape(item["availability"]))
    return xml + "</Item>"


def answer(host, params):
    operation = params.get("Operation")
    if operation == "ItemSearch":
        words = params.get("Keywords", "").lower().split()
        index = params.get("SearchIndex", "Blended")
        hits = [i for i in CATALOG if words and (index == "Blended" or i["index"] == index)
                and all(w in i["title"].lower() for w in words)]
        return "<Items>" + "".join(item_xml(host, i, False) for i in hits) + "</Items>"
    if operation == "ItemLookup":
        hits = [i for i in CATALOG if i["asin"] == params.get("ItemId")]
        return "<Items>" + "".join(item_xml(host, i, True) for i in hits) + "</Items>"
    if operation == "CartCreate":
        hits = [i for i in CATALOG if i["asin"] == params.get("Item.1.ASIN")]
        if not hits:
            return "<Cart><Request><Errors><Error><Code>AWS.InvalidParameterValue</Code></Error></Errors></Request></Cart>"
        quantity, cart_id = int(params.get("Item.1.Quantity", "1")), next(CART_IDS)
        url = escape(f"http://{host}/gp/cart/aws-merge.html?cart-id={cart_id}&ASIN={hits[0]['asin']}&Quantity={quantity}")
        return (f"<Cart><CartId>{cart_id}</CartId><PurchaseURL>{url}</PurchaseURL>"
                f"<SubTotal><Amount>{int(hits[0]['price']) * quantity}</Amount></SubTotal></Cart>")
    return None


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        host = (url.netloc or self.headers.get("Host", "")).lower()
        if url.path == "/onca/xml":
            params = dict(parse_qsl(url.query, keep_blank_values=True))
            given = params.pop("Signature", "")
            if params.get("AWSAccessKeyId") != ACCESS_KEY or not hmac.compare_digest(given, signature(host, params)):
                return self.reply(403, "text/xml", "<Error><Code>SignatureDoesNotMatch</Code></Error>")
            body = answer(host, params)
            if body is None:
                return self.reply(400, "text/xml", "<Error><Code>AWS.InvalidOperationParameter</Code></Error>")
            name = params["Operation"] + "Response"
            return self.reply(200, "text/xml", f'<?xml version="1.0" encoding="UTF-8"?><{name}>{body}</{name}>')
        if url.path.startswith("/images/"):
            return self.reply(200, "image/jpeg", PICTURE)
        hits = [i for i in CATALOG if url.path == "/dp/" + i["asin"]]
        if hits:
            return self.reply(200, "text/html; charset=UTF-8", f"<html><body><h1>{escape(hits[0]['title'])}</h1>"
                              f"<p>{hits[0]['price']} 円 {escape(hits[0]['availability'])}</p></body></html>")
        self.reply(404, "text/plain", "not found")

    def reply(self, status, content_type, body):
        data = body if isinstance(body, bytes) else body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
