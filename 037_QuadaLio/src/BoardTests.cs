/*
 * Runs one board test per call and reports progress to the parent form. Run picks the test from
 * Args.RunThisTest and casts the optional arguments to the type that test needs. It then calls a
 * runner that works through the parent's BoardTestInterface or FlashFileInterface. Most runners
 * post a start line, then a success or failure line with status Running, Ready or Failed. All
 * output goes through UpdateProgress overloads that funnel into ReportProgressItem. The ADC reader
 * instead streams sample values in a loop until the worker is cancelled.
 */
using System;
using ProductionTestControlsLib;

namespace QuadaLio
{
    public class BoardTests
    {
        /// <summary>
        /// Public hex constants for the DDR2 region; the memory runner takes its range from
        /// DDR2_MEMORY_TEST_ARG, not from these.
        /// </summary>
        public const uint DDR2_SDRAM_BASE_ADDR = 0xE0000000;
        public const uint DDR2_SDRAM_LENGTH = 0x0FFFFFFF;

        /// <summary>
        /// Supplies the board and flash interfaces every runner uses and receives all progress
        /// through ReportProgressItem.
        /// </summary>
        private ProductionTestForm MyParent;

        public BoardTests(ProductionTestForm pParent)
        {
            MyParent = pParent;
        }

        /// <summary>
        /// Every overload fills the three unused text fields with empty strings; only this one
        /// forwards a caller's percentage.
        /// </summary>
        private void UpdateProgress(string strProgress, string strStatus, Int32 PercentProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, PercentProgress, Level);
        }

        /// <summary>
        /// Passes -1 when no percentage is given, the same value the flash runners pass explicitly.
        /// </summary>
        private void UpdateProgress(string strProgress, string strStatus, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, -1, Level);
        }

        private void UpdateProgress(string strProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, string.Empty, string.Empty, string.Empty, string.Empty, -1, Level);
        }

        /// <summary>
        /// Carries data, not text: both text fields are blank and the level is fixed at
        /// INFORMATIONAL, so only OptArgs holds information.
        /// </summary>
        private void UpdateProgress(object OptArgs)
        {
            MyParent.ReportProgressItem(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, -1, e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL, OptArgs);
        }

        /// <summary>
        /// Results starts as no error and not cancelled, and a test value outside the switch
        /// returns it unchanged. OptionalTestArgs must be the type the chosen case casts to, or
        /// InvalidCastException is thrown before any test runs. Worker is used only by the ADC
        /// reader.
        /// </summary>
        public BOARD_TEST_RUN_RESULTS Run(System.ComponentModel.BackgroundWorker Worker, BACK_GROUND_BOARD_TESTS_RUN_ARG Args)
        {
            BOARD_TEST_RUN_RESULTS Results = new BOARD_TEST_RUN_RESULTS();

            // assume no error until proven otherwise
            Results.bError = false;
            Results.bCancelled = false;

            switch (Args.RunThisTest)
            {
                case eBACK_GROUND_BOARD_TESTS.DDR2_MEMORY:
                    Results.bError = RunDDR2MemoryTests((DDR2_MEMORY_TEST_ARG)Args.OptionalTestArgs);
                    break;
                case eBACK_GROUND_BOARD_TESTS.FLASH_MAIN_CODE:
                    Results.bError = RunFlashMainCode((FLASH_MEMORY_ARGS)Args.OptionalTestArgs);
                    break;
                case eBACK_GROUND_BOARD_TESTS.FLASH_ENCODER_CODE:
                    Results.bError = RunFlashEncoderCode((FLASH_MEMORY_ARGS)Args.OptionalTestArgs);
                    break;
                case eBACK_GROUND_BOARD_TESTS.FLASH_FPGA_CODE:
                    Results.bError = RunFlashFpgaCode((FLASH_MEMORY_ARGS)Args.OptionalTestArgs);
                    break;
                case eBACK_GROUND_BOARD_TESTS.READ_ADC_SAMPLES:
                    // Replaced whole rather than only bError, because this runner is the only one
                    // that sets bCancelled.
                    Results = RunReadADCSamples(Worker, (READ_ADC_SAMPLES_ARGS)Args.OptionalTestArgs);
                    break;
            }

            return Results;
        }

        /// <summary>
        /// Loops until the worker asks to cancel, so it returns bCancelled true and bError false.
        /// Failed reads are reported but neither stop the loop nor mark an error. The do-while
        /// makes at least one read even when cancellation is already pending.
        /// </summary>
        private BOARD_TEST_RUN_RESULTS RunReadADCSamples(System.ComponentModel.BackgroundWorker Worker, READ_ADC_SAMPLES_ARGS Args)
        {
            BOARD_TEST_RUN_RESULTS Results = new BOARD_TEST_RUN_RESULTS();
            // Receives one read of 12 channel values; Args.Channel indexes it, so it must be 0 to
            // 11, while messages show it one-based.
            double[] ADCSamples = new double[12];
            // One object is reused for every sample; TheTest tags which test the value belongs to.
            BACK_GROUND_BOARD_TEST_PROGRESS_OPT_ARGS ProgressArgs = new BACK_GROUND_BOARD_TEST_PROGRESS_OPT_ARGS();

            // assume no error until proven otherwise
            Results.bError = false;
            Results.bCancelled = false;

            ProgressArgs.TheTest = eBACK_GROUND_BOARD_TESTS.READ_ADC_SAMPLES;

            do
            {
                // false means the read failed; the message then pulls the interface's last parse
                // error code and data.
                if (MyParent.BoardTestInterface.ReadBoardADCSamples(ref ADCSamples) == false)
                {
                    UpdateProgress(string.Format("Read of Channel {0} ADC value failed on {1} at {2} error code: {3} error data: {4}"
                                                              , Args.Channel + 1
                                                              , DateTime.Now.ToLongDateString()
                                                              , DateTime.Now.ToLongTimeString()
                                                              , MyParent.BoardTestInterface.LastParseErrorCode
                                                              , MyParent.BoardTestInterface.LastParseErrorMessage)
                                                              , "Failed"
                                                              , e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                }
                else
                {
                    ProgressArgs.Arg = ADCSamples[Args.Channel];
                    UpdateProgress(ProgressArgs);
                }

                // Paces reads by Args.UpdataRateHz, e.g. 4 Hz gives 1000/4 = 250 ms. The wait
                // follows failed reads too, and cancellation is checked only after it, so stopping
                // can lag by up to one period plus a read.
                System.Threading.Thread.Sleep((int)(1000/Args.UpdataRateHz));

            }while (Worker.CancellationPending == false);

            Results.bCancelled = true;

            return Results;
        }

        /// <summary>
        /// Returns true when the test failed, the reverse of the interface's result. Addresses
        /// print in hex, and error code and data come from the interface's last parse error right
        /// after the failed call.
        /// </summary>
        private bool RunDDR2MemoryTests(DDR2_MEMORY_TEST_ARG Args)
        {
            bool bMemTestFailed;

            UpdateProgress(string.Format("Starting DDR2 {0} Start Address : 0x{1:X} Length : 0x{2:X} on {3} at {4}"
                                        , Args.WhichTest.ToString()
                                        , Args.StartAddress
                                        , Args.Length
                                        , DateTime.Now.ToLongDateString()
                                        , DateTime.Now.ToLongTimeString())
                                        , "Running"
                                        , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            if (MyParent.BoardTestInterface.RunDDR2MemoryTest(Args.WhichTest, Args.StartAddress, Args.Length))
            {
                UpdateProgress(string.Format("DDR2 {0} Start Address : 0x{1:X} Length : 0x{2:X} ran successfully on {3} at {4}"
                                        , Args.WhichTest.ToString()
                                        , Args.StartAddress
                                        , Args.Length
                                        , DateTime.Now.ToLongDateString()
                                        , DateTime.Now.ToLongTimeString())
                                        , "Ready"
                                        , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                bMemTestFailed = false;
            }
            else
            {
                UpdateProgress(string.Format("Failed DDR2 {0} : 0x{1:X} Length : 0x{2:X} on {3} at {4} error code: {5} error data: {6}"
                                        , Args.WhichTest.ToString()
                                        , Args.StartAddress
                                        , Args.Length
                                        , DateTime.Now.ToLongDateString()
                                        , DateTime.Now.ToLongTimeString()
                                        , MyParent.BoardTestInterface.LastParseErrorCode
                                        , MyParent.BoardTestInterface.LastParseErrorMessage)
                                        , "Failed"
                                        , e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                bMemTestFailed = true;
            }

            return bMemTestFailed;
        }

        /// <summary>
        /// Returns true on failure. Args goes whole to FlashMainHexFile, and FileName is used here
        /// only for messages. Failure lines carry no error code, unlike the DDR2 runner.
        /// </summary>
        private bool RunFlashMainCode(FLASH_MEMORY_ARGS Args)
        {
            bool bFlashMainFailed;

            UpdateProgress(string.Format("Flashing main code file {0} on {1} at {2}"
                                        , Args.FileName
                                        , DateTime.Now.ToLongDateString()
                                        , DateTime.Now.ToLongTimeString())
                                        , "Running"
                                        , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            if (MyParent.FlashFileInterface.FlashMainHexFile(Args))
            {
                UpdateProgress(string.Format("Flashed main code file {0} successfully on {1} at {2}"
                                            , Args.FileName
                                            , DateTime.Now.ToLongDateString()
                                            , DateTime.Now.ToLongTimeString())
                                            , "Ready"
                                            , -1
                                            , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                bFlashMainFailed = false;
            }
            else
            {
                UpdateProgress(string.Format("Failed to flash main code {0} on {1} at {2}"
                                            , Args.FileName
                                            , DateTime.Now.ToLongDateString()
                                            , DateTime.Now.ToLongTimeString())
                                            , "Failed"
                                            , -1
                                            , e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                bFlashMainFailed = true;
            }

            return bFlashMainFailed;
        }

        /// <summary>
        /// Matches the main-code runner except for FlashEncoderHexFile and the wording; true means
        /// failure.
        /// </summary>
        private bool RunFlashEncoderCode(FLASH_MEMORY_ARGS Args)
        {
            bool bFlashEncoderFailed;

            UpdateProgress(string.Format("Flashing encoder code file {0} on {1} at {2}"
                                        , Args.FileName
                                        , DateTime.Now.ToLongDateString()
                                        , DateTime.Now.ToLongTimeString())
                                        , "Running"
                                        , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            if (MyParent.FlashFileInterface.FlashEncoderHexFile(Args))
            {
                UpdateProgress(string.Format("Flashed encoder code file {0} successfully on {1} at {2}"
                                            , Args.FileName
                                            , DateTime.Now.ToLongDateString()
                                            , DateTime.Now.ToLongTimeString())
                                            , "Ready"
                                            , -1
                                            , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                bFlashEncoderFailed = false;
            }
            else
            {
                UpdateProgress(string.Format("Failed to flash encoder code {0} on {1} at {2}"
                                            , Args.FileName
                                            , DateTime.Now.ToLongDateString()
                                            , DateTime.Now.ToLongTimeString())
                                            , "Failed"
                                            , -1
                                            , e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                bFlashEncoderFailed = true;
            }

            return bFlashEncoderFailed;
        }

        /// <summary>
        /// Same pattern through FlashFpgaLcaFile; true means failure.
        /// </summary>
        private bool RunFlashFpgaCode(FLASH_MEMORY_ARGS Args)
        {
            bool bFlashFpgaFailed;

            UpdateProgress(string.Format("Flashing fpga code file {0} on {1} at {2}"
                                        , Args.FileName
                                        , DateTime.Now.ToLongDateString()
                                        , DateTime.Now.ToLongTimeString())
                                        , "Running"
                                        , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            if (MyParent.FlashFileInterface.FlashFpgaLcaFile(Args))
            {
                UpdateProgress(string.Format("Flashed fpga code file {0} successfully on {1} at {2}"
                                            , Args.FileName
                                            , DateTime.Now.ToLongDateString()
                                            , DateTime.Now.ToLongTimeString())
                                            , "Ready"
                                            , -1
                                            , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                bFlashFpgaFailed = false;
            }
            else
            {
                UpdateProgress(string.Format("Failed to flash fpga code {0} on {1} at {2}"
                                            , Args.FileName
                                            , DateTime.Now.ToLongDateString()
                                            , DateTime.Now.ToLongTimeString())
                                            , "Failed"
                                            , -1
                                            , e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                bFlashFpgaFailed = true;
            }

            return bFlashFpgaFailed;
        }
    }
}
