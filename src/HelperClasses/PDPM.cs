using System;
using System.Runtime.InteropServices;

namespace MDSQCT.HelperClasses
{
    /// <summary>
    /// Wraps the native payment grouper and copies its billing codes from the fixed-width output
    /// record onto the item that was passed in.
    /// </summary>
    public class PDPM
    {

        /// <summary>
        /// DLL Import for Grouper.
        /// </summary>
        [DllImport(@"\SnfPdpm.dll", EntryPoint = "pdpmgrouper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PDPMGrouper
        (
            string sMDSRecord,          //MDS record - text string (include the pre-pended two bytes which have the record length).
            ref IntPtr sOutRecord,      //Output record where the pdpm data is stored.  
            ref int ierrorcode          //Error Code field.  If this is not zero, there was a problem.
        );

        /// <summary>
        /// Process one MDS record through the SNF PDPM Grouper SW.
        /// </summary>
        /// <returns> returns the output string from the PDPM grouper.</returns>
        public static String Do_snfpdpm(ref ClsPDPMItem PDPMGrouperItem)
        {
            // This text is the return value, and callers use it to tell whether the call completed
            // or failed.
            string calltolog = "starting call";
            int ierrorcode = -1;
            // Starts at zero so that a call that never sets the pointer leaves PtrToStringAnsi
            // returning null, and the Substring calls below then land in the catch.
            IntPtr outRecordPtr = IntPtr.Zero;
            string outrecord;

            string snfpdpm_rec = PDPMGrouperItem.Mdsrecord;

            try
            {
                // The return value is not checked, and only the error code out-parameter is
                // recorded on the item.
                PDPMGrouper(snfpdpm_rec, ref outRecordPtr, ref ierrorcode);

                // The native buffer is copied into a managed string before any slicing happens,
                // and afterwards the pointer is dropped without freeing it here.
                outrecord = Marshal.PtrToStringAnsi(outRecordPtr);
                outRecordPtr = IntPtr.Zero;

                calltolog = "call completed";

                // The error code is recorded before the codes are sliced, so a nonzero code can
                // sit next to codes that were read from the output record.
                PDPMGrouperItem.Errorcode = ierrorcode;

                {
                    // Review items read the seven-character codes at 3072 and 3078 of the output
                    // record, which overlap by one character. Other items read them at 1343 and
                    // 1349.
                    if (PDPMGrouperItem.Review_Assessment)
                    {
                        PDPMGrouperItem.HIPPSCode = outrecord.Substring(3072, 7);
                        PDPMGrouperItem.HIPPSVersionCode = outrecord.Substring(3078, 7);
                    }
                    else
                    {
                        // ----get original values so that they can be stored on the clsmdsqc_pps item.
                        // ----we do this because the QCT sw updates these fields when we process these like it was a 
                        // ----review like the MDSQC SW. But for this app we need the import
                        // ----values not what we got back.
                        string originalHippsCodeValue = PDPMGrouperItem.Mdsrecord.Substring(3072, 7);
                        // The input record is read at the same offsets as the review layout, so it
                        // must be at least 3085 characters long or the catch sets HIPPSCode to
                        // "ERROR".
                        string originalHippsversionCodeValue = PDPMGrouperItem.Mdsrecord.Substring(3078, 7);
                        PDPMGrouperItem.HIPPSCodeOriginalCorrectedValue = originalHippsCodeValue;
                        PDPMGrouperItem.HIPPSVersionCodeOriginalCorrectedValue = originalHippsversionCodeValue;

                        // For a record shorter than 1356 characters these calls throw, and the
                        // catch branch handles that.
                        PDPMGrouperItem.HIPPSCode = outrecord.Substring(1343, 7);
                        PDPMGrouperItem.HIPPSVersionCode = outrecord.Substring(1349, 7);
                    }
                }

                outrecord = null;
                return calltolog;


            }
            catch (Exception errmsg)
            {
                // Any exception, including a short output record, ends up here. ierrorcode keeps
                // whatever the grouper set, or -1 if the call never returned.
                calltolog = "call failed: " + errmsg.Message + ", Error Code: " + ierrorcode.ToString();
                PDPMGrouperItem.Errorcode = ierrorcode;
                // The literal "ERROR" takes the place of a HIPPS code so that callers can spot a
                // failed run.
                PDPMGrouperItem.HIPPSCode = "ERROR";
                outrecord = null;
                return calltolog;
            }
        }
    }
}
