<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:util="urn:util" exclude-result-prefixes="util">
	<xsl:output method="html" omit-xml-declaration="yes"/>
	<xsl:template match="/page">
		<html>
			<body>
				<h1><xsl:value-of select="title"/></h1>
				<ul>
					<xsl:for-each select="util:getNodes(string(items))/list/item">
						<li><xsl:value-of select="."/></li>
					</xsl:for-each>
				</ul>
			</body>
		</html>
	</xsl:template>
</xsl:stylesheet>
