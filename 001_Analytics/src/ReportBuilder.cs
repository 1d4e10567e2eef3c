/*
 * Builds a licensing report by running two validators in turn against the same account and license
 * key, and appending one formatted section per validator to a shared StringBuilder. Each validator
 * runs in its own try/catch, so an exception in the first is logged and the second still runs. A
 * block that throws adds nothing, so the result can be empty or hold one or both sections, always
 * in the same order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using WinCrypt;

internal sealed class ReportBuilder
{
    /// <summary>
    /// The logger is used by both catch blocks, which log and do not rethrow, so exceptions from
    /// the validators never reach the caller.
    /// </summary>
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(
          typeof(ReportBuilder));

    public static string BuildReport()
    {
        var signatureBuilder = new StringBuilder();
        string account, licenseKey;
        // Account and key are read once, outside both try blocks, and both validators use them; an
        // exception thrown here is not caught in this method.
        ProductInfoProvider.GetLicenseInfo(out account, out licenseKey);

        try
        {
            var licenseCodeCheck = LicenseValidator.Create();
            ValidationResult licenseCodeCheckResult =
                  licenseCodeCheck.Validate(licenseKey, account);
            int licenseCodeCheckResultCode =
                  licenseCodeCheck.GetResultCode(licenseCodeCheckResult);
            bool isLicenseValid = licenseCodeCheckResult.IsEntitled;
            uint licenseCheckResult = licenseCodeCheckResult.Status;
            // Null when the validator has no expiration date. The date is formatted with a fixed
            // format and a specific culture, so the text does not depend on the current thread's
            // culture.
            string licenseExpirationDateString =
                  licenseCodeCheck.HasExpirationDate()
                        ? (licenseCodeCheck.GetExpirationDate()
                              .ToString(
                                    StringDecoder.GetString(1141618610),
                                    CultureInfo.CreateSpecificCulture(
                                          StringDecoder.GetString(1141613736))))
                        : null;

            // The format arguments are, in order: result code, raw status, one of two texts chosen
            // by entitlement, the prefixed expiration date or an empty string, and the
            // pre-activation count.
            signatureBuilder.Append(
                  string.Format(
                        StringDecoder.GetString(1141618605),
                        licenseCodeCheckResultCode,
                        licenseCheckResult,
                        isLicenseValid
                            ? StringDecoder.GetString(1141616760)
                            : StringDecoder.GetString(1141618560),
                        licenseExpirationDateString != null
                            ? StringDecoder.GetString(1141616752) + licenseExpirationDateString
                            : string.Empty,
                        licenseCodeCheckResult.PreActivations));
        }
        catch (Exception ex)
        {
            Log.Error(StringDecoder.GetString(1141616751),
                ex);
        }

        try
        {
            // Same steps as the first block, but with the offline validator. It uses its own
            // format and expiration prefix, and the same entitlement texts and date format.
            var customerSubscriptionCheck = OfflineLicenseValidator.Create();
            ValidationResult customerSubscriptionCheckResult =
                customerSubscriptionCheck.Validate(licenseKey, account);
            int result = customerSubscriptionCheck.GetResultCode(
                  customerSubscriptionCheckResult);
            bool mplent = customerSubscriptionCheckResult.IsEntitled;
            uint mplstt = customerSubscriptionCheckResult.Status;

            string msexpdtstr = customerSubscriptionCheck.HasExpirationDate()
                  ? (customerSubscriptionCheck.GetExpirationDate().ToString(
                        StringDecoder.GetString(1141618610),
                        CultureInfo.CreateSpecificCulture(
                              StringDecoder.GetString(1141613736))))
                  : null;

            signatureBuilder.Append(
                  string.Format(
                        StringDecoder.GetString(1141616704),
                        result,
                        mplstt,
                        mplent
                            ? StringDecoder.GetString(1141616760)
                            : StringDecoder.GetString(1141618560),
                        msexpdtstr != null
                            ? StringDecoder.GetString(1141616659) + msexpdtstr
                            : string.Empty,
                        customerSubscriptionCheckResult.PreActivations));
        }
        catch (Exception ex)
        {
            Log.Error(StringDecoder.GetString(1141616653),
                ex);
        }

        // Holds only the sections whose blocks finished without an exception.
        return signatureBuilder.ToString();
    }
}
