<?xml version="1.0" encoding="UTF-8"?>
<!--
  Applied by PremiumHardwareConfiguration to one converted Premium rack node at a time. The node
  is copied as it is, without an XML declaration, so that the caller's FirstChild is the copied
  element. (The input is an XmlNode, so xsl:strip-space may not be used.)
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
