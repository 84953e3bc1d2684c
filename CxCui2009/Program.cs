/*
 * Command-line tool that attaches or detaches a partial AutoCAD customization file on a main one.
 * Arguments of the form Key=Value are gathered into a dictionary. MainCui opens the main file,
 * AddPartialCui attaches a partial and RemovePartialCui detaches one, and the main file is saved
 * after a change. Any exception is appended to a log file next to the executable.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Customization;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace CxCui2009
{
    class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, string> arguments = new Dictionary<string, string>();
            foreach (string argument in args)
            {
                // The key is the text before the first "="; an argument with no "=" is skipped.
                int separator = argument.IndexOf("=");
                if (separator < 0)
                {
                    continue;
                }
                string key = argument.Substring(0, separator);
                // Replace strips every occurrence of key plus "=", not only the leading one, so
                // "A=xA=y" yields "xy".
                string value = argument.Replace(key + "=", "");
                // A repeated key keeps its last value; keys are matched case-sensitively.
                arguments[key] = value;
            }
            try
            {
                if (arguments.ContainsKey("MainCui"))
                {
                    string mainCui = arguments["MainCui"];
                    CustomizationSection mainCs = new CustomizationSection(mainCui);
                    if (arguments.ContainsKey("AddPartialCui"))
                    {
                        string addPartialCui = arguments["AddPartialCui"];
                        if (File.Exists(addPartialCui))
                        {
                            CustomizationSection addPartialCs = new CustomizationSection(addPartialCui);
                            // The partial is detached before being attached, and the main file is
                            // saved even if nothing changed.
                            mainCs.RemovePartialMenu(addPartialCs);
                            mainCs.AddPartialMenu(addPartialCs);
                            mainCs.Save(true);
                        }
                    }
                    // This step runs after the add step, so naming the same file in both leaves it
                    // detached.
                    if (arguments.ContainsKey("RemovePartialCui"))
                    {
                        string removePartialCui = arguments["RemovePartialCui"];
                        if (File.Exists(removePartialCui))
                        {
                            CustomizationSection removePartialCs = new CustomizationSection(removePartialCui);
                            mainCs.RemovePartialMenu(removePartialCs);
                            if (mainCs.IsModified)
                            {
                                mainCs.Save(true);
                            }
                        }
                    }
                }
            }
            catch(Exception error)
            {
                FileInfo appFile = new FileInfo(Assembly.GetExecutingAssembly().Location);
                // Swaps the executable's extension for ".log", replacing every match of that text
                // in the full path.
                string logFile = appFile.FullName.Replace(appFile.Extension, ".log");
                // The second argument opens the log for appending, so earlier errors are kept.
                StreamWriter logger = new StreamWriter(logFile, true);
                if (logger != null)
                {
                    logger.Write("[BEGIN ERROR]\r\n");
                    logger.Write(error.Source + "\r\n");
                    logger.Write(error.Message + "\r\n");
                    logger.Write(error.StackTrace + "\r\n");
                    if (error.InnerException != null)
                    {
                        logger.Write("Inner exception:\r\n");
                        logger.Write(error.InnerException.Source + "\r\n");
                        logger.Write(error.InnerException.Message + "\r\n");
                        logger.Write(error.InnerException.StackTrace + "\r\n");
                    }
                    logger.Write("[END ERROR]\r\n");
                    logger.Close();
                }
            }
        }
    }
}
