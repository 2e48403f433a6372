/*
 * Derives from SCDispatch to run the HTTP dispatch interface without a web request. Text passed to
 * Write piles up in a string, and the request accessors hand back null, empty or fixed values. The
 * resource path returned is the output directory given to the constructor.
 */
using System;
using System.Web;
using System.Collections;
using sdfwwebcsnet;

namespace DalteRia.VSNetWizard
{
    class UserDispatch : SCDispatch 
    {
        /// <summary>
        /// Starts as "" in the constructor, so Write never appends to null.
        /// </summary>
        private string m_strResult;
        private string m_strOutputDir;

        public UserDispatch(IApplication app, string strOutputDir)
        {
            // m_trc, m_app, m_paramWeb and m_codeGen are not declared here, so they come from
            // SCDispatch.
            m_trc = new SCTrace();
            m_app = app;
            m_strOutputDir = strOutputDir;
            m_strResult="";
            m_paramWeb = CreateParameters();
            // A cast of null gives null rather than throwing, which is why the check below catches
            // a missing generator.
            m_codeGen= (IntCodeGen)m_app.CreateExtObj(ExtObject.eEngProcCodeGen);
            if (m_codeGen == null)
            {
                throw new Exception("Unable to create the Rep++ code generator. Probably not installed!");
            }
        }
        
		public override void Write(string str)
        {
            // Appends the text to the buffer.
            m_strResult += str;
        }
        
		public override void GetHTTPGetVars(out System.Collections.ArrayList arrVarName, out System.Collections.ArrayList arrVarValue)
        {
            // Callers get null rather than empty lists.
            arrVarName = null;
            arrVarValue=null;
        }
        
		public override void GetHTTPPostVars(out System.Collections.ArrayList arrVarName, out System.Collections.ArrayList arrVarValue)
        {
            arrVarName = null;
            arrVarValue=null;
            

        }
        
		public override System.Web.HttpFileCollection GetUploadedFiles()
        {
            return null;

        }
        
		public override string GetHTTPCookieVar(string strCookieName)
        {
            return null;

        }
        
		public override void SetHTTPCookieVar(string strCookieName, string strCookieValue)
        {
        }

        public override bool DeleteHTTPCookieVar(string strCookieName)
        {
            // Reports success without deleting anything.
            return true;
        }
        
		public override string GetHTTPLanguage()
        {
            // The language is always the fixed string "1".
            return "1";
        }
        
		public override string GetHTTPResPath()
        {
            // Resource lookups are pointed at the output directory.
            return m_strOutputDir;

        }        
		
		public override string GetHTTPQuery()
        {
            return "";

        }
    }
}
