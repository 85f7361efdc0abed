using System;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using Microsoft.VisualBasic;

namespace Exam
{
    internal sealed class Exam
    {
        private static Data examData;

        public static void Main()
        {
            string strFilename;
            int iTimeLimit, iEpochReader;

            // Get Command line arguments.
            // -------------------------------
            string[] Arguments = System.Environment.GetCommandLineArgs();
            // time limit (in seconds)
            iTimeLimit = 150;
            // max epoch
            // if your program shows epoch that is higher to this value
            // it will stop and go to next file (good for programs that
            // doesn't stop on given time limit)
            iEpochReader = 200000;

            Console.WriteLine();
            Console.WriteLine("Exam Validator: Version 1.0, 17/07/07, Northfield College");
            Console.WriteLine();

            string sMode = null;
            if (Arguments.Length > 1)
            {
                // Load a file
                // ------------------------
                strFilename = Arguments[1];
                if (Arguments.Length > 2)
                {
                    sMode = Arguments[2];
                }

                // Data is built before the mode is checked, so the problem is loaded in every mode
                // and the schedule step only runs after it.
                examData = new Data(strFilename, sMode);

                //schedule mode: used for building schedules from exam/sln file
                //example schedule timeLimit(in sec) maxepoch equal 150 and 200000 respectively
                //                                    (no limitation on epoch)
                //Exam example schedule            (reads example.exam and example.sln)
                //Exam example schedule 150 200000
                if (sMode == "schedule")
                {
                    // Conversion.Val reads a leading number and gives 0 for text with none;
                    // "150.6" rounds to 151.
                    if (Arguments.Length > 3)
                        iTimeLimit = (int)Math.Round(Conversion.Val(Arguments[3]));
                    if (Arguments.Length > 4)
                        iEpochReader = (int)Math.Round(Conversion.Val(Arguments[4]));
                    // A time limit or epoch cap of zero or less, including an unreadable argument,
                    // skips scheduling without any message.
                    if (iTimeLimit > 0 & iEpochReader > 0)
                        examData.GoSchedule(strFilename, iTimeLimit, iEpochReader);

                   
                }
            
            }
            else
            {

                // Exam file not specified in command line so warn the
                // user and show some help text.
                // -------------------------------------------------
                Console.WriteLine("No Input File specified");
                Console.WriteLine();
                // The name is given without extension; the .exam and .sln files are both found
                // from it.
                Console.WriteLine( "Param 1: Input File - specify without extension");
                Console.WriteLine("         eg. 'data1', will read data1.exam (problem file)");
                Console.WriteLine("                            and data1.sln  (solution file)");
                Console.WriteLine();
                Console.WriteLine("Param 2: (Optional) - use keyword 'violations' for ");
                Console.WriteLine("                      detailed breakdown of evaluation");
                Console.WriteLine();
            }
            
        }
        

     }
}
