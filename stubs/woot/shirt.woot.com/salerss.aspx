<?xml version="1.0" encoding="utf-8"?>
<rss version="2.0" xmlns:woot="http://www.woot.com/">
  <channel>
    <title>shirt.woot!</title>
    <link>http://shirt.woot.com/</link>
    <description>Sample deal of the stand-in server</description>
    <lastBuildDate>Sun, 13 Dec 2026 10:00:00 GMT</lastBuildDate>
    <item>
      <title>Sample Robot Tee</title>
      <woot:price>$15.00</woot:price>
      <woot:condition>New</woot:condition>
      <woot:substandardimage>http://shirt.woot.com/deal.png</woot:substandardimage>
      <woot:soldout>False</woot:soldout>
      <woot:wootoff>True</woot:wootoff>
      <woot:soldoutpercentage>0.6</woot:soldoutpercentage>
    </item>
  </channel>
</rss>
