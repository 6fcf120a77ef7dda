/*
 * Runs two background jobs for one library configuration: building the playlist tree of the source
 * library, and transforming that library and saving the result as an XML file. The source file is
 * checked through getLibrary and a Library is loaded with the same stop events and form as this
 * engine, unless a library was supplied to the constructor, in which case the transformation uses
 * it as is. Errors that this class catches are shown in a message box and turned into a null
 * result, not rethrown. RunTransformation hands loading, transforming and saving to
 * processAndSave, then reports the output path and the elapsed time. threadFinished notifies the
 * form that work is done, except after a stop request.
 */
using System;
using System.Threading;

using System.Windows.Forms;
using iTunesLibraryManager.Welratra;

namespace iTunesLibraryManager
{
    public class LibraryTransformEngine
    {

        /// <summary>
        /// Once this is signalled, threadFinished no longer notifies the form. It is also handed to
        /// each Library that this class loads.
        /// </summary>
        private ManualResetEvent eventStop;
        /// <summary>
        /// Passed unchanged to each Library loaded here. This class never signals or waits on it
        /// itself.
        /// </summary>
        private ManualResetEvent eventStopped;
        /// <summary>
        /// Used to marshal the finish notification to the UI thread, and passed to each loaded
        /// Library.
        /// </summary>
        private iTunesLibraryManager mainForm;
        private LibraryTransformConfiguration config;

        private Library loadedSourceLibrary;

        /// <summary>
        /// loadedSourceLibrary may be null. In that case processAndSave loads the source named in
        /// the configuration.
        /// </summary>
        public LibraryTransformEngine(LibraryTransformConfiguration config, Library loadedSourceLibrary, ManualResetEvent eventStop, ManualResetEvent eventStopped, iTunesLibraryManager mainForm)
        {

            this.config = config;
        
            this.loadedSourceLibrary = loadedSourceLibrary;

            this.eventStop = eventStop;
            this.eventStopped = eventStopped;

            this.mainForm = mainForm;
        }


        public void RunGetPlayListTree()
        {

            // first do some checks...
            System.IO.FileInfo objPrimaryLibraryFile = getAndCheckSourceLibraryFile();
            // A null result means getLibrary has already shown the error, so the thread only
            // finishes.
            if (objPrimaryLibraryFile == null)
            {
                this.threadFinished();
                return;
            }

            Library lib = null;
            try
            {
                // load source library
                lib = new Library(objPrimaryLibraryFile.FullName);
                // Set before load, so the library being loaded holds the same stop events and form
                // as this engine.
                lib.setThreadVariables(this.eventStop, this.eventStopped, this.mainForm);
                lib.load("Loading source library xml file");
            }
            catch (System.Net.WebException webEx)
            {
                lib = null;
                // A WebException gets an extra line asking the user to check the connection. Any
                // other exception shows only its message.
                MessageBox.Show(
                                  "Unable to read source iTunes xml file." + Environment.NewLine +
                                  Environment.NewLine + webEx.Message + Environment.NewLine + Environment.NewLine +
                                  "Please check your internet connection.",
                                  Application.ProductName,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error
                                  );
            }
            catch (Exception objError)
            {
                lib = null;
                MessageBox.Show(
                               "Unable to read source iTunes xml file." + Environment.NewLine + Environment.NewLine +
                               objError.Message,
                               Application.ProductName,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Error
                               );
            }

            // lib is set back to null when loading threw, so a partly loaded library is never
            // used. The tree is then skipped because the error has already been shown.
            if (lib != null)
                lib.getPlayListTree(this.config);
            else
                this.threadFinished();

        }

        /// <summary>
        /// Returns only after the result message box is closed, because MessageBox.Show blocks this
        /// worker thread.
        /// </summary>
        public void RunTransformation()
        {

            // get processing time
            DateTime processingStartTime = System.DateTime.Now;

            // start processing
            String strOutputXMLFile = processAndSave();

            // processAndSave returns null both after an error and after a stop request. It has
            // already shown any message for the errors it detects.
            if (strOutputXMLFile == null)
            {
                // exit
                this.threadFinished();
                return;
            }

            // update WELRATRA indexer
            if (ApplicationSettings.getInstance().WelratraEnabled && this.config.AutoStartWelratraIndexer) {
                // This runs before the end time is taken, so the time spent on the indexer is
                // included in the reported processing time.
                WelratraIndexer.updateWelratraMusicIndex(false);
            }

            // get end time
            DateTime processingEndTime = System.DateTime.Now;
            TimeSpan ts = processingEndTime - processingStartTime;
            string strProcessingTime = "";
            // Under a minute only whole seconds are shown, for example 45.9 s becomes "45
            // seconds".
            if (ts.TotalSeconds < 60)
            {
                strProcessingTime = (int)ts.TotalSeconds + " seconds";
            }
            else
            {
                //eg. "2 minutes, 3 seconds"
                int numMinutes = (int)ts.TotalMinutes;
                // Worked example: 125.7 s gives TotalMinutes 2.095, so numMinutes is 2,
                // numMinutesAsSeconds is 120 and seconds is 125 - 120 = 5. The result is "2
                // minutes, 5 seconds".
                int numMinutesAsSeconds = numMinutes * 60;
                int seconds = (int)ts.TotalSeconds - numMinutesAsSeconds;

                // This branch needs at least 60 seconds, so numMinutes is never 0 here. Only
                // exactly one minute takes the singular.
                if (numMinutes == 1)
                    strProcessingTime = numMinutes + " minute, ";
                else
                    strProcessingTime = numMinutes + " minutes, ";


                if (seconds == 1)
                    strProcessingTime = strProcessingTime + seconds + " second";
                else
                    strProcessingTime = strProcessingTime + seconds + " seconds";
            }
            

            // prepare message
            string strMessage = "The following file has been written to:";
            strMessage = strMessage + Environment.NewLine + Environment.NewLine + strOutputXMLFile;

            strMessage = strMessage + Environment.NewLine + Environment.NewLine;
            strMessage = strMessage + "Processing Time: " + strProcessingTime;

            // Uses the same condition as the indexer call above, so the indexer outcome is
            // reported only when the indexer was asked to run.
            if (ApplicationSettings.getInstance().WelratraEnabled && this.config.AutoStartWelratraIndexer)
            {
                strMessage = strMessage + Environment.NewLine + Environment.NewLine;
                
                // The flag is read after updateWelratraMusicIndex has returned, and it picks both the
                // wording and the icon of the message.
                if (WelratraIndexer.indexerStarted)
                {
                    strMessage += "The Welratra indexer has been started.";
                    MessageBox.Show(
                        strMessage,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                else
                {
                    strMessage += "The Welratra indexer failed to start.";
                    MessageBox.Show(
                        strMessage,
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(
                    strMessage,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            // finish
            this.threadFinished();
            
        }

        private void threadFinished()
        {
            // After a stop request the form restores its controls itself, and on exit it may be
            // closing, so it is not called then.
            if (this.eventStop.WaitOne(0))
                return;

            // Invoke runs the form's finish delegate on the UI thread and blocks this worker until
            // that delegate returns.
            this.mainForm.Invoke(this.mainForm.m_DelegateProcessThreadFinished);
        }

        /// <summary>
        /// Returns the full path of the written destination file, or null after a failed check, a
        /// failed load or a stop. Every null case it detects shows a message first, except the
        /// stop.
        /// </summary>
        private String processAndSave()
        {
            // first do some checks...
            System.IO.FileInfo objPrimaryLibraryFile = null;
            // With a preloaded library the source file is not checked again.
            if (this.loadedSourceLibrary == null)
            {
                objPrimaryLibraryFile = getAndCheckSourceLibraryFile();
                if (objPrimaryLibraryFile == null)
                    return null;
            }

            // check destination path
            System.IO.FileInfo destinationLibFile = new System.IO.FileInfo(this.config.DestinationLibrary);
            // Only the parent folder has to exist. The destination file itself need not exist yet.
            if (destinationLibFile.Directory.Exists)
            {
                // Rejects a destination path whose file-name part is empty.
                if (destinationLibFile.Name.Length < 1)
                {
                    MessageBox.Show("Invalid ouput file specified. Unable to continue",
                                    Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return null;
                }

                // FileInfo.Extension includes the dot, hence ".xml". After ToLower, "Out.XML" also
                // passes.
                string strExtension = destinationLibFile.Extension.ToLower();

                if (!strExtension.Equals(".xml"))
                {
                    MessageBox.Show(
                        "The output file must have an xml extension.  Unable to continue",
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return null;
                }
   
                Library lib = null;

                // objPrimaryLibraryFile is non-null here, because it was set and checked under the
                // same condition above.
                if (this.loadedSourceLibrary == null)
                {
                    try
                    {
                        // load source library
                        lib = new Library(objPrimaryLibraryFile.FullName);
                        lib.setThreadVariables(this.eventStop, this.eventStopped, this.mainForm);
                        lib.load("Loading source library xml file");
                    }
                    catch (System.Net.WebException webEx)
                    {
                        lib = null;
                        MessageBox.Show(
                            "Unable to read source iTunes xml file." 
                                + Environment.NewLine + Environment.NewLine 
                                + webEx.Message 
                                + Environment.NewLine + Environment.NewLine 
                                + "Please check your internet connection.",
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                            );
                    }
                    catch (Exception objError)
                    {
                        lib = null;
                        MessageBox.Show(
                            "Unable to read source iTunes xml file." 
                                + Environment.NewLine 
                                + Environment.NewLine + objError.Message,
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                            );
                    }
                }
                else
                {
                    // A library supplied to the constructor is transformed directly and is not
                    // reloaded.
                    lib = this.loadedSourceLibrary;
                }

                if (lib != null)
                {
                    // The same lib is saved afterwards, so the result of the transformation is
                    // held by this object.
                    lib.processLibraryTransformConfiguration(config);

                    // A stop during processing skips the save, so this method writes no
                    // destination file.
                    if (lib.processingStopped())
                        return null;

                    lib.save(destinationLibFile.FullName, false, "Saving destination library xml file");
                    return destinationLibFile.FullName;
                }

                return null;
            }
            else
            {
                MessageBox.Show("Invalid ouput file specified. Unable to continue",
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return null;
            }


        }

        /// <summary>
        /// Checks the configured source path. A null result means the message has already been
        /// shown.
        /// </summary>
        private System.IO.FileInfo getAndCheckSourceLibraryFile()
        {

            string notFoundError = "Primary library file not found";
            string notXMLError = "The source library is not an xml file. Unable to continue";
       
            string libPath = this.config.SourceLibrary;
            return this.getLibrary(libPath, notFoundError, notXMLError);


        }

        /// <summary>
        /// Runs the same check on the destination path, with messages that name the output library.
        /// </summary>
        private System.IO.FileInfo getAndCheckOutputLibraryFile()
        {

            string notFoundError = "Output library file not found";
            string notXMLError = "The output library is not an xml file. Unable to continue";

            string libPath = this.config.DestinationLibrary;
            return this.getLibrary(libPath, notFoundError, notXMLError);

        }

        /// <summary>
        /// Checks that libPath exists, then that FileUtil.getExtension returns "xml" in any letter
        /// case. Unlike processAndSave, the comparison has no leading dot. On failure it shows the
        /// given message and returns null, so callers must treat null as already reported.
        /// </summary>
        private System.IO.FileInfo getLibrary(string libPath, string strNotFoundError, string strNotXMLError)
        {


            System.IO.FileInfo fInfo = new System.IO.FileInfo(libPath);
            if (!fInfo.Exists)
            {
                MessageBox.Show(strNotFoundError,
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return null;
            }

            // check file is xml
            string fileExtension = FileUtil.getExtension(libPath);

            if (!fileExtension.ToLower().Equals("xml"))
            {
                MessageBox.Show(strNotXMLError,
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return null;
            }

            return fInfo;
        }
    }
}
