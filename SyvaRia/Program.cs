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
            foreach (string arg in args)
            {
                //参数处理
                int equalsIndex = arg.IndexOf("=");
                if (equalsIndex < 0)
                {
                    // Arguments without "=" are ignored.
                    continue;
                }
                string paraName = arg.Substring(0, equalsIndex);
                // For "MainCui=C:\a.cuix" this yields "C:\a.cuix".
                string paraValue = arg.Replace(paraName + "=", "");
                // A repeated name keeps its last value.
                paraDict[paraName] = paraValue;
            }


            try
            {
                //更新自定义CUI
                if (paraDict.ContainsKey("MainCui"))
                {
                    string mainCui = paraDict["MainCui"];
                    CustWrap custWrap1 = new CustWrap(mainCui);

                    if (paraDict.ContainsKey("AddPartialCui"))
                    {
                        string secondCui = paraDict["AddPartialCui"];
                        // A missing partial file is skipped without logging, and the main file is
                        // not saved.
                        if (File.Exists(secondCui))
                        {
                            CustWrap custWrap2 = new CustWrap(secondCui);
                            // Detach first so that running this again replaces an earlier copy
                            // instead of attaching it twice.
                            custWrap1.RemovePartialMenu(custWrap2);
                            custWrap1.AddPartialMenu(custWrap2);
                            custWrap1.Save();
                        }
                    }
                    // Both keys may be given, and the add runs first, so naming the same file in
                    // both leaves it detached.
                    if (paraDict.ContainsKey("RemovePartialCui"))
                    {
                        string secondCui = paraDict["RemovePartialCui"];
                        if (File.Exists(secondCui))
                        {
                            CustWrap custWrap2 = new CustWrap(secondCui);
                            custWrap1.RemovePartialMenu(custWrap2);
                            custWrap1.Save();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FileInfo ass = new FileInfo(Assembly.GetExecutingAssembly().Location);
                // For C:\tools\SyvaRia.exe the log is C:\tools\SyvaRia.log.
                string fileName = ass.FullName.Replace(ass.Extension, ".log");
                // Opened in append mode, so earlier error entries are kept.
                StreamWriter sr = new StreamWriter(fileName, true);
                if (sr != null)
                {
                    sr.Write("[BEGIN ERROR]\r\n");
                    sr.Write(ex.Source + "\r\n");
                    sr.Write(ex.Message + "\r\n");
                    sr.Write(ex.StackTrace + "\r\n");
                    if (ex.InnerException != null)
                    {
                        sr.Write("Inner exception:\r\n");
                        sr.Write(ex.InnerException.Source + "\r\n");
                        sr.Write(ex.InnerException.Message + "\r\n");
                        sr.Write(ex.InnerException.StackTrace + "\r\n");
                    }
                    sr.Write("[END ERROR]\r\n");
                    sr.Close();
                }
            }
        }
    }    
}
