using System;
using System.Data;
using System.IO;
using System.Text;
using DalteRia;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.XPath;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace DalteRia.Toolkit
{
  public class GenXSLReport
  {
    private string m_strTempDir;
    private string m_strGuid;

    public GenXSLReport(string strTempDir)
    {
      m_strTempDir = strTempDir;
      m_strGuid = Guid.NewGuid().ToString();
    }

    public GenXSLReport() : this(Path.GetTempPath()) { }

    private string CreateXSLFile(string strCrdName, string strXSLDocument)
    {
      StreamWriter swFile = null;
      string strFile = Path.Combine(m_strTempDir, string.Format(
        "xlsReport{0}{1}.xsl",
        m_strGuid,
        strCrdName));
      using (swFile = File.CreateText(strFile))
      {
        swFile.Write(strXSLDocument);
      }
      return strFile;
    }

    /// <summary>
    /// Generates the report xml and returns the path to it
    /// </summary>
    /// <param name="cinst">CardInstance for which to generate the report</param>
    /// <param name="strXSLDoc">XSL doc</param>
    /// <param name="bHaveChild">Include child CardInstances</param> 
    /// <returns>Path to the xml generated</returns>
    public string GenerateReport(CardInstance cinst,
      string strXSLDocument,
      bool bHaveChild
      )
    {
      string strReportXml = null;

      CreateXSLFile(cinst.Card.Name, strXSLDocument);

      // Generate the xml
      strReportXml = SerializeToXml(cinst, bHaveChild);

      return strReportXml;
    }

    /// Transform xls template with report xml to produce HTML report
    /// <param name="cinst">CardInstance for which to generate the report</param>
    /// <param name="strXSLDocument">XSL doc</param>
    /// <param name="bHaveChild">Include child CardInstances</param> 
    /// <returns>Path to the html report generated</returns>
    public string GenerateHTMLReport(CardInstance cinst, string strXSLDocument, bool bHaveChild)
    {
      XslCompiledTransform xslt = new XslCompiledTransform();
      XmlUrlResolver resolver = new XmlUrlResolver();

      string strXSLFile = Path.Combine(m_strTempDir, string.Format("xlsReport{0}{1}.xsl", m_strGuid, cinst.Card.Name));
      string strHtmlReport = Path.Combine(m_strTempDir, string.Format("report{0}{1}.html", m_strGuid, cinst.Card.Name));

      string strReportXml = GenerateReport(cinst, strXSLDocument, bHaveChild);

      resolver.Credentials = System.Net.CredentialCache.DefaultCredentials;

      XmlReaderSettings readerSettings = new XmlReaderSettings();
      readerSettings.ProhibitDtd = true;

      using (XmlReader readerXML = XmlReader.Create(strReportXml, readerSettings))
      {
        xslt.Load(strXSLFile, XsltSettings.Default, resolver);
        using (FileStream fsHtml = new System.IO.FileStream(strHtmlReport, FileMode.Create, FileAccess.Write))
        {
          using (XmlWriter writer = XmlWriter.Create(fsHtml, xslt.OutputSettings))
          {
            xslt.Transform(readerXML, null, writer, resolver);
          }
        }
      }
      return strHtmlReport;
    }

    /// <summary>
    /// Generates the report xml and returns the path to it
    /// </summary>
    /// <param name="cinst">CardInstance for which to generate the report</param>
    /// <param name="strXSLDoc">XSL doc</param>
    /// <returns>Path to the xml generated</returns>
    public string GenerateReport(CardInstance cinst, string strXSLDocument
      )
    {
      return GenerateReport(cinst, strXSLDocument, false);
    }

    private string GetFieldDescription(Field fld)
    {
      string[] arrDesc;
      string strRet = "";

      if (fld.IsChoiceAvailable)
      {
        int iPos;

        switch (fld.Type)
        {
          case FieldType.Int:
          case FieldType.Double:
            iPos = fld.ChoiceList.FindValue(fld.Value);
            if (iPos != -1)
            {
              strRet = fld.ChoiceList.GetDesc(iPos);
            }
            break;
          case FieldType.Varchar:
          case FieldType.NVarchar:
            arrDesc = fld.ExtValue.Split(',');
            foreach (string strCode in arrDesc)
            {
              iPos = fld.ChoiceList.FindCode(strCode);
              if (iPos != -1)
              {
                strRet += strRet != string.Empty ? "," + fld.ChoiceList.GetDesc(iPos) : fld.ChoiceList.GetDesc(iPos);              
              }
            }
            break;
          case FieldType.FileName:
            break;
        }
      }
      return strRet;
    }

    private void GenerateXML(XmlNode xmlFather, GroupInstance ginst, bool bChild)
    {
      XmlDocument xmlDoc = xmlFather is XmlDocument ?
        (XmlDocument)xmlFather :
        xmlFather.OwnerDocument;

      // Element that represent the group (i.e. Client, Invoice, Invoiceline)
      XmlNode xmlGroup = xmlFather.AppendChild(xmlDoc.CreateElement(ginst.Group.Name));

      //Tag that represents the fields 
      XmlNode xmlFields = xmlGroup.AppendChild(xmlDoc.CreateElement("FIELDS"));
      // Row nodes. A group instance can have multiple rows
      XmlNode xmlLines = xmlGroup.AppendChild(xmlDoc.CreateElement("LINES"));
      // Row node
      XmlNode xmlLine;

      XmlNode xmlField;
      XmlAttribute xmlAttr;
      string strFieldDesc;

      foreach (Field fld in ginst.Group.Fields)
      {
        xmlField = xmlFields.AppendChild(xmlDoc.CreateElement(fld.Name));
        xmlField.InnerText = fld.Prompt;
      }

      // Build nodes for fields
      // Grp must be active before calling Group.Fields
      ginst.Group.SaveActiveGroupInstance();
      // Save current line position
      ginst.SaveLinePos();
      // Select first line
      ginst.Select(false);
      try
      {
        for (int iLine = 0; iLine < ginst.LineCount; iLine++)
        {
          ginst.SelectLine(iLine, false, false);
          if (ginst.LineState != LineState.Deleted)
          {
            xmlLine = xmlLines.AppendChild(xmlDoc.CreateElement("LINE"));

            foreach (Field fld in ginst.Group.Fields)
            {
              xmlField = xmlLine.AppendChild(xmlDoc.CreateElement(fld.Name));
              xmlField.InnerText = fld.ExtValue;
              xmlAttr = xmlField.Attributes.Append(xmlDoc.CreateAttribute("INTVALUE"));
              xmlAttr.Value = fld.Value;

              // Get the description from the asociated choicelist
              if (fld.IsChoiceAvailable)
              {
                strFieldDesc = GetFieldDescription(fld);
                if (strFieldDesc != string.Empty)
                {
                  xmlAttr = xmlField.Attributes.Append(xmlDoc.CreateAttribute("DESCRIPTION"));
                  xmlAttr.Value = strFieldDesc;
                }
              }
            }

            if (bChild)
            {
              foreach (GroupInstance ginstChild in ginst.ChildGroupInstances)
              {
                GenerateXML(xmlLine, ginstChild, true);
              }
            }
          }
        }
      }
      finally
      {
        // Restore group instance line and active
        ginst.RestoreLinePos(false);
        ginst.Group.RestoreActiveGroupInstance(false);
      }
    }

    /// <summary>
    /// Serializes de values of teh corresponding fields of de instance to xml format
    /// </summary>
    /// <param name="cinst">Instance to serialize</param>
    /// <returns>Path to the xml file</returns>                
    public string SerializeToXml(CardInstance cinst, bool bChild)
    {
      XmlDocument xmlDoc = new XmlDocument();

      XmlTextWriter xwXML = null;

      string strReportXml = null;
      // Create document
      strReportXml = Path.Combine(m_strTempDir, string.Format("xlsReport{0}{1}.xml", m_strGuid, cinst.Card.Name));

      xwXML = new XmlTextWriter(strReportXml, System.Text.Encoding.GetEncoding("UTF-8"));
      try
      {
        xwXML.Formatting = Formatting.Indented;

        // Add xml declaration
        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null));

        // Add style sheet link
        xmlDoc.AppendChild(
          xmlDoc.CreateProcessingInstruction(
            "xml-stylesheet",
            string.Format("type=\"text/xsl\" href=\"xlsReport{0}{1}.xsl\"", m_strGuid, cinst.Card.Name)));

        // Build doc
        GenerateXML(xmlDoc, cinst.RootGroupInstance, bChild);

        // Save file
        xmlDoc.Save(xwXML);
      }
      finally
      {
        xwXML.Close();
      }
      return strReportXml;
    }
  }
}
