<?xml version="1.0" encoding="UTF-8"?>
<!-- Turns a Continuity of Care Document into a HITSP C32 document: the document is copied as it is,
     and the HITSP C32 document template id is added after the typeId when the document lacks it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:hl7="urn:hl7-org:v3" xmlns="urn:hl7-org:v3" exclude-result-prefixes="hl7">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="/hl7:ClinicalDocument/hl7:typeId">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
    <xsl:if test="not(../hl7:templateId[@root='2.16.840.1.113883.3.88.11.32.1'])">
      <templateId root="2.16.840.1.113883.3.88.11.32.1" assigningAuthorityName="HITSP/C32"/>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
