<?xml version="1.0" encoding="utf-8"?>
<!-- Turns one Study of the disc's results.xml (ResultsDocument/Patient/Study, whose Results holds
     the StudyInstanceUID and the report fields) into the HTML page of the results window. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />
  <xsl:template match="/Study">
    <html>
      <head>
        <title>Results</title>
        <style>body { font-family: sans-serif; } th { text-align: left; vertical-align: top; padding-right: 1em; } td { white-space: pre-wrap; }</style>
      </head>
      <body>
        <xsl:for-each select="Results">
          <h2>Results<xsl:if test="StudyDescription != ''">: <xsl:value-of select="StudyDescription" /></xsl:if></h2>
          <table>
            <xsl:for-each select="*[local-name() != 'StudyInstanceUID' and local-name() != 'StudyDescription']">
              <tr>
                <th><xsl:value-of select="local-name()" /></th>
                <td><xsl:value-of select="." /></td>
              </tr>
            </xsl:for-each>
          </table>
          <p><small>Study Instance UID: <xsl:value-of select="StudyInstanceUID" /></small></p>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
