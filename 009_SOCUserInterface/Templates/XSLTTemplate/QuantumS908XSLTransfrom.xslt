<?xml version="1.0" encoding="UTF-8"?>
<!--
  Applied by QuantumHardwareConfiguration to the source busQuantum node of the S908 RIO bus
  (busType 'RIO bus' or 'RIOMx80 bus'), after the drops moved to EIO were removed from it. The
  bus is copied with its remaining drops, without an XML declaration; the caller appends the
  result under /IOExchangeFile/IOConf. (The input is an XmlNode, so xsl:strip-space may not be
  used.)
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
