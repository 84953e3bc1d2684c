/*
 * Attaches a partial CUI file to, or detaches one from, a main AutoCAD CUI file, driven by
 * name=value command-line arguments. Main parses the arguments into a dictionary, wraps each file
 * in CustWrap, and saves the main file after each change. Any exception is appended to a log file
 * beside the executable.
 */
using System;
using Autodesk.AutoCAD.Customization;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace SyvaRia
{
    class Program
    {
        static void Main(string[] args)
        {
            //默认参数
            Dictionary<string, string> paraDict = new Dictionary<string, string>();
            // Arguments without '=' are skipped. A repeated name keeps its last value, because
            // each assignment overwrites the entry.
            foreach (string arg in args)
            {
                //参数处理
                int equalsIndex = arg.IndexOf("=");
                if (equalsIndex < 0)
                {
                    continue;
                }
                string paraName = arg.Substring(0, equalsIndex);
                // The value is the argument with each occurrence of name= removed. For
                // MainCui=C:\m.cuix this leaves C:\m.cuix.
                string paraValue = arg.Replace(paraName + "=", "");
                paraDict[paraName] = paraValue;
            }


            try
            {
                //更新自定义CUI
                if (paraDict.ContainsKey("MainCui"))
                {
                    // Without MainCui nothing is changed, even if partial arguments are given.
                    string mainCui = paraDict["MainCui"];
                    CustWrap mainWrap = new CustWrap(mainCui);

                    if (paraDict.ContainsKey("AddPartialCui"))
                    {
                        string partialCui = paraDict["AddPartialCui"];
                        // A partial path that does not exist is skipped without logging anything.
                        if (File.Exists(partialCui))
                        {
                            CustWrap partialWrap = new CustWrap(partialCui);
                            // The remove call runs before the add, so the add starts from a main
                            // file with that partial detached.
                            mainWrap.RemovePartialMenu(partialWrap);
                            mainWrap.AddPartialMenu(partialWrap);
                            mainWrap.Save();
                        }
                    }
                    // This is checked after the add branch. If both arguments name the same file,
                    // it ends up detached.
                    if (paraDict.ContainsKey("RemovePartialCui"))
                    {
                        string partialCui = paraDict["RemovePartialCui"];
                        if (File.Exists(partialCui))
                        {
                            CustWrap partialWrap = new CustWrap(partialCui);
                            mainWrap.RemovePartialMenu(partialWrap);
                            mainWrap.Save();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FileInfo appFile = new FileInfo(Assembly.GetExecutingAssembly().Location);
                // For C:\tools\SyvaRia.exe the log is C:\tools\SyvaRia.log.
                string logFile = appFile.FullName.Replace(appFile.Extension, ".log");
                // Opens in append mode (true), so each failure adds a new block after earlier
                // ones.
                StreamWriter logger = new StreamWriter(logFile, true);
                if (logger != null)
                {
                    logger.Write("[BEGIN ERROR]\r\n");
                    logger.Write(ex.Source + "\r\n");
                    logger.Write(ex.Message + "\r\n");
                    logger.Write(ex.StackTrace + "\r\n");
                    // Only one level of inner exception is written.
                    if (ex.InnerException != null)
                    {
                        logger.Write("Inner exception:\r\n");
                        logger.Write(ex.InnerException.Source + "\r\n");
                        logger.Write(ex.InnerException.Message + "\r\n");
                        logger.Write(ex.InnerException.StackTrace + "\r\n");
                    }
                    logger.Write("[END ERROR]\r\n");
                    logger.Close();
                }
            }
        }
    }    
}
