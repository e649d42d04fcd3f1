<?xml version="1.0" encoding="utf-8"?>
<rss version="2.0" xmlns:woot="http://www.woot.com/">
  <channel>
    <title>woot!</title>
    <link>http://www.woot.com/</link>
    <description>Sample deal of the stand-in server</description>
    <lastBuildDate>Sun, 13 Dec 2026 09:00:00 GMT</lastBuildDate>
    <item>
      <title>Sample Cordless Drill</title>
      <woot:price>$29.99</woot:price>
      <woot:condition>New</woot:condition>
      <woot:substandardimage>http://www.woot.com/deal.png</woot:substandardimage>
      <woot:soldout>False</woot:soldout>
      <woot:wootoff>False</woot:wootoff>
      <woot:soldoutpercentage>0.25</woot:soldoutpercentage>
    </item>
  </channel>
</rss>
