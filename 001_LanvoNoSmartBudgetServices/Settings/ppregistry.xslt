<?xml version="1.0" encoding="utf-8"?>
<!-- Реестр платежных документов (CreateReestrReport): документы web_eod_save_sample_2_repxml
     (<reestr><doc link num_doc date_doc summa note/>...</reestr>), итог прописью - KSService.Lib.Comm (urn:my-functions) -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:my="urn:my-functions"
    exclude-result-prefixes="my">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/reestr">
    <html>
      <head><title>Реестр платежных документов</title></head>
      <body>
        <h3>Реестр платежных документов</h3>
        <table border="1" cellspacing="0" cellpadding="3">
          <tr><th>№ п/п</th><th>Номер</th><th>Дата</th><th>Сумма</th><th>Назначение платежа</th></tr>
          <xsl:for-each select="doc">
            <tr>
              <td><xsl:value-of select="position()"/></td>
              <td><xsl:value-of select="@num_doc"/></td>
              <td><xsl:value-of select="concat(substring(@date_doc, 9, 2), '.', substring(@date_doc, 6, 2), '.', substring(@date_doc, 1, 4))"/></td>
              <td align="right"><xsl:value-of select="format-number(@summa, '0.00')"/></td>
              <td><xsl:value-of select="@note"/></td>
            </tr>
          </xsl:for-each>
          <tr>
            <td colspan="3"><b>Итого документов: <xsl:value-of select="count(doc)"/></b></td>
            <td align="right"><b><xsl:value-of select="format-number(sum(doc/@summa), '0.00')"/></b></td>
            <td></td>
          </tr>
        </table>
        <p>Сумма: <xsl:value-of select="my:summaprop1(sum(doc/@summa), true(), true(), true())"/></p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
