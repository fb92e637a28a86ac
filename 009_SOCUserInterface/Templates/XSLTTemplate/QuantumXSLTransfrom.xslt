<?xml version="1.0" encoding="UTF-8"?>
<!--
  Applied by QuantumHardwareConfiguration to one node at a time: an X80 dropATS or a Quantum
  dropQuantum of the source EIO bus, or a filled QuantumEioDrop*.xml template (wrapper element
  holding one dropQuantum). The node is copied as it is, without an XML declaration, so that
  the caller's FirstChild is the copied element and, for a template, its ChildNodes[0] is the
  drop. (The input is an XmlNode, so xsl:strip-space may not be used.)
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
