<?xml version="1.0" encoding="utf-8"?>
<!-- The preview of a computer asset: its fields, its network and its last audit. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" />
  <xsl:template match="/Report/Asset">
    <html>
      <body>
        <h1><xsl:value-of select="Identifier" /></h1>
        <table>
          <tr><th>Asset type</th><td><xsl:value-of select="AssetType" /></td></tr>
          <tr><th>Description</th><td><xsl:value-of select="Description" /></td></tr>
          <tr><th>User</th><td><xsl:value-of select="User" /></td></tr>
          <tr><th>Location</th><td><xsl:value-of select="Location" /></td></tr>
          <tr><th>Department</th><td><xsl:value-of select="Department" /></td></tr>
          <tr><th>Department number</th><td><xsl:value-of select="DepartmentNumber" /></td></tr>
          <tr><th>Network</th><td><xsl:value-of select="Network" /></td></tr>
          <tr><th>Modem</th><td><xsl:value-of select="ModemNumber" /> <xsl:value-of select="ModemExtension" /></td></tr>
          <tr><th>Company asset id</th><td><xsl:value-of select="CompanyAssetUniqueId" /></td></tr>
          <tr><th>Last audit</th><td><xsl:value-of select="LastAuditDate" /></td></tr>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
