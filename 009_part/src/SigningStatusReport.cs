/*
 * Builds a text report on the license state of two components, CertificateValidator and
 * CacheSettings, by checking the stored user name and license key against each component's key
 * store. Validate looks up the key's entry and ParseData turns its text into one of three record
 * kinds, chosen by prefix. A matching Validate method then fills a ValidationResult with a numeric
 * Status, a validity flag and a message, and ApplyFeatures picks a feature value by the item's
 * tags. Each report section sits in its own try block, so an exception in one is logged and the
 * other section still appears.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class SigningStatusReport
{
    private static readonly log4net.ILog Log =
        log4net.LogManager.GetLogger(typeof(SigningStatusReport));

    /// <summary>
    /// Returns the two sections concatenated. A section whose code throws contributes nothing, so
    /// the result can be empty.
    /// </summary>
    public static string BuildStatusReport()
    {
        StringBuilder stringBuilder = new StringBuilder();

        string userName, licenseKey;
        // The boolean result is not checked, and both sections use whatever values come out.
        EncryptedCredentialStore.TryLoadLocked(out userName, out licenseKey);

        try
        {
            CertificateValidator instance = CertificateValidator.GetInstance();

            ValidationResult validation = Validate(instance, licenseKey, userName);
            // The number IndexOfChild returns for this result becomes the first format argument.
            int licenseStatus = instance.IndexOfChild(validation);

            string truncateDate = null;
            // The creation date is formatted only for an enabled instance, using a fixed format
            // and a culture built from resource strings. Otherwise the date slot of the format
            // gets an empty string.
            if (instance.IsEnabled())
            {
                truncateDate = instance.GetCreatedAt().
                    ToString(ResourceStrings.GetString(-903211321),
                             System.Globalization.CultureInfo.
                                 CreateSpecificCulture(ResourceStrings.GetString(-903211261)));
            }

            // The third argument picks one of two fixed texts by IsExpanded. The fourth is a label
            // plus the date, or empty when no date was produced.
            stringBuilder.Append(string.Format(ResourceStrings.GetString(-903211320),
                                               licenseStatus,//0
                                               validation.Status,
                                               validation.IsExpanded ?
                                                   ResourceStrings.GetString(-903211363) :
                                                   ResourceStrings.GetString(-903211371),
                                               truncateDate != null ?
                                                   ResourceStrings.GetString(-903211387) + truncateDate :
                                                   string.Empty,
                                               validation.FeatureValue));
        }
        catch (System.Exception e)
        {
            Log.Error(ResourceStrings.GetString(-903211382), e);
        }

        // This section repeats the steps above for CacheSettings with its own format string, date
        // label and log message. Its separate try keeps a failure here from dropping the first
        // section.
        try
        {
            CacheSettings controlhostInstance = CacheSettings.GetInstance();

            ValidationResult validation = Validate(controlhostInstance, licenseKey, userName);
            int licenseVerification = controlhostInstance.IndexOfChild(validation);

            string truncateDate = null;
            if (controlhostInstance.IsEnabled())
            {
                truncateDate = controlhostInstance.GetCreatedAt().
                    ToString(ResourceStrings.GetString(-903211321),
                             System.Globalization.CultureInfo.
                                 CreateSpecificCulture(ResourceStrings.GetString(-903211261)));
            }

            stringBuilder.Append(string.Format(ResourceStrings.GetString(-903210667),
                   licenseVerification,//0
                   validation.Status,
                   validation.IsExpanded ?
                       ResourceStrings.GetString(-903211363) :
                       ResourceStrings.GetString(-903211371),
                   truncateDate != null ?
                       ResourceStrings.GetString(-903210650) + truncateDate :
                       string.Empty,
                   validation.FeatureValue));
        }
        catch (System.Exception e)
        {
            Log.Error(ResourceStrings.GetString(-903210648), e);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns a result with Status 2 and IsValid false on every early failure: an empty key, a key
    /// missing from the store, or entry data that cannot be parsed. Otherwise the parsed record
    /// decides which Validate method runs. Only one of the three type checks below can match,
    /// because ParseData returns one of these three types or null.
    /// </summary>
    private static ValidationResult Validate(ItemBase item, string licenseKey, string userName)
    {
        // These defaults are what callers see when a handler leaves a field untouched, for example
        // FeatureValue 0 when no feature matched.
        ValidationResult result = new ValidationResult();
        result.Message = string.Empty;
        result.IsValid = false;
        result.IsExpanded = false;
        result.IsGroup = false;
        result.Status = 0;
        result.FeatureValue = 0;

        licenseKey = licenseKey.Trim();
        userName = userName.Trim();

        if (licenseKey == null || licenseKey.Equals(string.Empty))
        {
            result.Message = ResourceStrings.GetString(-903214040);
            result.Status = 2;
            result.IsValid = false;
            return result;
        }

        try
        {
            string entryInfo = string.Empty;
            // entryInfo is kept for the marker check after the type dispatch.
            if (!item.keyStore.TryGetEntry(licenseKey, out entryInfo))
            {
                result.Message = ResourceStrings.GetString(-903213930);
                result.Status = 2;
                result.IsValid = false;
                return result;
            }

            object data = ParseData(item.keyStore.GetEntryData(licenseKey));
            if (data == null)
            {
                result.Message = ResourceStrings.GetString(-903213930);
                result.Status = 2;
                result.IsValid = false;
                return result;
            }

            ItemBase.QueryOptions options = data as ItemBase.QueryOptions;
            if (options != null)
            {
                // ValidateQuery replaces the whole result, so IsExpanded is copied in afterwards.
                // Features are applied only to a valid result.
                result = ValidateQuery(item, options, licenseKey, userName);
                result.IsExpanded = options.IsExpanded;
                if (result.IsValid)
                {
                    result.Features = options.Children;
                    ApplyFeatures(item, ref result);
                }
            }

            ItemBase.RequestState state = data as ItemBase.RequestState;
            if (state != null)
            {
                // Request records carry their feature list in Results rather than Children.
                result = ValidateRequest(state);
                if (result.IsValid)
                {
                    result.Features = state.Results;
                    ApplyFeatures(item, ref result);
                }
            }

            ItemBase.ResultGroup group = data as ItemBase.ResultGroup;
            if (group != null)
            {
                // Group results get their FeatureValue inside ValidateGroup and skip
                // ApplyFeatures.
                result = ValidateGroup(item, group, userName);
            }

            // A valid result whose entry info contains this marker becomes invalid with Status 6,
            // whatever the record type.
            if (result.IsValid && entryInfo.Contains(ResourceStrings.GetString(-903213283)))
            {
                result.Message = ResourceStrings.GetString(-903213299);
                result.Status = 6;
                result.IsValid = false;
            }
        }
        catch (Exception e)
        {
            // Any exception in lookup, dispatch or validation gives Status 2 and a generic
            // message, and the exception text goes to the item's logger.
            result.Message = ResourceStrings.GetString(-903213070);
            ItemBase.Logger.Error(ResourceStrings.GetString(-903213148) + e.Message);
            result.Status = 2;
        }

        return result;
    }

    /// <summary>
    /// Dispatches on prefixes. Text starting with the outer prefix must also start with one of two
    /// longer prefixes, or null is returned. Text without the outer prefix is always parsed as
    /// query options. An exception, such as ulong.Parse failing on a bad checksum field, also
    /// yields null, which Validate reports as Status 2.
    /// </summary>
    private static object ParseData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }

        try
        {
            if (data.StartsWith(ResourceStrings.GetString(-903214987)))
            {
                if (data.StartsWith(ResourceStrings.GetString(-903214071)))
                {
                    return ParseRequestState(data);
                }
                if (data.StartsWith(ResourceStrings.GetString(-903214020)))
                {
                    return ParseResultGroup(data);
                }
                return null;
            }
            return ParseQueryOptions(data);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Fields split on the separator are the tag, Title, Source, feature list and Checksum, in that
    /// order. Trailing fields may be missing and then keep their defaults, while fields past the
    /// fifth are ignored.
    /// </summary>
    private static ItemBase.RequestState ParseRequestState(string data)
    {
        ItemBase.RequestState state = new ItemBase.RequestState();
        string[] parts = data.Split(new string[] { ResourceStrings.GetString(-903214048) }, StringSplitOptions.None);
        if (parts.Length < 1 || !parts[0].Equals(ResourceStrings.GetString(-903214071)))
        {
            return null;
        }
        if (parts.Length > 1)
        {
            state.Title = parts[1];
        }
        if (parts.Length > 2)
        {
            state.Source = parts[2];
        }
        if (parts.Length > 3)
        {
            state.Results = ParseFeatures(parts[3]);
        }
        if (parts.Length > 4)
        {
            state.Checksum = ulong.Parse(parts[4]);
        }
        return state;
    }

    /// <summary>
    /// Only the tag and Key fields are read. Anything after the second field is ignored.
    /// </summary>
    private static ItemBase.ResultGroup ParseResultGroup(string data)
    {
        string[] parts = data.Split(new string[] { ResourceStrings.GetString(-903214048) }, StringSplitOptions.None);
        if (parts.Length < 1 || !parts[0].Equals(ResourceStrings.GetString(-903214020)))
        {
            return null;
        }
        ItemBase.ResultGroup group = new ItemBase.ResultGroup();
        if (parts.Length > 1)
        {
            group.Key = parts[1];
        }
        return group;
    }

    /// <summary>
    /// Field 0 is the feature list, 1 is Filter, 3 is PageSize, 4 is Cursor and 5 is the expanded
    /// flag. Field 2 is not read. For example, field 5 set to "0" gives IsExpanded false, "2" gives
    /// true, and non-numeric text leaves the default.
    /// </summary>
    private static ItemBase.QueryOptions ParseQueryOptions(string data)
    {
        ItemBase.QueryOptions options = new ItemBase.QueryOptions();
        string[] parts = data.Split(new string[] { ResourceStrings.GetString(-903214048) }, StringSplitOptions.None);
        if (parts.Length != 0)
        {
            options.Children = ParseFeatures(parts[0]);
        }
        if (parts.Length > 1)
        {
            options.Filter = parts[1];
        }
        if (parts.Length > 3)
        {
            int pageSize;
            if (!string.IsNullOrEmpty(parts[3]) && int.TryParse(parts[3], out pageSize))
            {
                options.PageSize = pageSize;
            }
        }
        if (parts.Length > 4)
        {
            options.Cursor = parts[4];
        }
        if (parts.Length > 5)
        {
            int expanded;
            if (!string.IsNullOrEmpty(parts[5]) && int.TryParse(parts[5], out expanded))
            {
                options.IsExpanded = expanded > 0;
            }
        }
        return options;
    }

    /// <summary>
    /// Each comma-separated part is split on dots. "x" becomes a feature x in a default group with
    /// value 0, "a.b" becomes (a, b, 0), and "a.b.7" becomes (a, b, 7). "a.b.z" is skipped because
    /// its third field is not an integer, and dots past the third field are ignored. An empty list
    /// still yields one entry with an empty name.
    /// </summary>
    private static List<FeatureEntry> ParseFeatures(string list)
    {
        List<FeatureEntry> features = new List<FeatureEntry>();
        foreach (string part in list.Split(new char[] { ',' }))
        {
            int value = 0;
            string[] fields = part.Split(new char[] { '.' });
            if (fields.Length >= 3)
            {
                if (!int.TryParse(fields[2], out value))
                {
                    continue;
                }
                // Runs once for each part whose third field parses, before that part is added.
                AppEnvironment.GetInstance().EnsureLoaded();
            }
            if (fields.Length == 1)
            {
                features.Add(new FeatureEntry(ResourceStrings.GetString(-903214871), fields[0], value));
            }
            else
            {
                features.Add(new FeatureEntry(fields[0], fields[1], value));
            }
        }
        return features;
    }

    /// <summary>
    /// Status comes from where now falls relative to the expiry date E. For example, at E-10 the
    /// result is Status 7, valid. At E-2 it is Status 4, a warning, with daysLeft 2, since Days
    /// truncates so 2 days 3 hours gives 2. At E+3 it is Status 5, valid, and at E+7 it is Status 3
    /// yet still valid. For expanded options or strict licensing, any time after E returns Status
    /// 3, invalid, at once.
    /// </summary>
    private static ValidationResult ValidateQuery(ItemBase item, ItemBase.QueryOptions options, string licenseKey, string userName)
    {
        ValidationResult result = new ValidationResult();
        result.Message = string.Empty;
        result.IsValid = false;
        result.IsExpanded = false;
        result.Status = 0;

        if (item.keyStore.HasExpiration(licenseKey))
        {
            DateTime expiry = item.keyStore.GetExpiration(licenseKey);
            // Both windows are five days, before and after the expiry.
            DateTime graceEnd = expiry.AddDays(5d);
            DateTime warningStart = expiry.Subtract(TimeSpan.FromDays(5d));
            DateTime now = DateTime.Now;
            int pastGrace = now.CompareTo(graceEnd);
            int pastExpiry = now.CompareTo(expiry);
            int pastWarning = now.CompareTo(warningStart);
            int daysLeft = expiry.Subtract(now).Days;

            if ((options.IsExpanded || AppEnvironment.GetInstance().IsStrictLicensing()) && pastExpiry > 0)
            {
                result.Message = ResourceStrings.GetString(-903212651) + expiry.ToShortDateString() + ResourceStrings.GetString(-903212617);
                result.Status = 3;
                result.IsValid = false;
                return result;
            }

            if (pastGrace > 0)
            {
                result.Message = ResourceStrings.GetString(-903212651) + expiry.ToShortDateString() + ResourceStrings.GetString(-903212617);
                result.Status = 3;
                result.IsValid = true;
            }
            else if (pastExpiry > 0)
            {
                result.Message = ResourceStrings.GetString(-903212651) + expiry.ToShortDateString() + ResourceStrings.GetString(-903212617);
                result.Status = 5;
                result.IsValid = true;
            }
            else if (pastWarning > 0)
            {
                if (daysLeft == 1)
                {
                    result.Message = ResourceStrings.GetString(-903212971);
                }
                else
                {
                    result.Message = ResourceStrings.GetString(-903213030) + daysLeft + ResourceStrings.GetString(-903213042);
                }
                result.Status = 4;
                result.IsValid = true;
            }
            else
            {
                // An expiry more than 733 days away is rejected with Status 2 before any later
                // check.
                if (daysLeft > 733)
                {
                    result.Message = ResourceStrings.GetString(-903213930);
                    result.Status = 2;
                    result.IsValid = false;
                    return result;
                }
                result.Message = ResourceStrings.GetString(-903212856);
                result.Status = 7;
                result.IsValid = true;
            }

            // Reads the signing time of a file under the install's cache folder. Zero ticks means
            // no time was obtained, which invalidates the result only when licensing is not
            // strict. A signing time after the grace end invalidates it in every mode. Both cases
            // keep the Status chosen above and return at once.
            DateTime signingTime = WinCrypt.WinCrypt.GetSigningTime(
                Ixledor.Library.Directories.Install(AppConstants.CacheFolderName) + ResourceStrings.GetString(-903212820));
            if (signingTime.Ticks == 0L)
            {
                if (!AppEnvironment.GetInstance().IsStrictLicensing())
                {
                    result.Message = ResourceStrings.GetString(-903212922);
                    result.IsValid = false;
                    return result;
                }
            }
            else if (signingTime.CompareTo(graceEnd) > 0)
            {
                result.Message = ResourceStrings.GetString(-903212172);
                result.IsValid = false;
                return result;
            }
        }
        else
        {
            result.Message = ResourceStrings.GetString(-903212856);
            result.Status = 7;
            result.IsValid = true;
        }

        // Only Status 7 results get this longer message, built when a page size above 1 or a
        // cursor is present.
        if (result.Status == 7 && (options.PageSize > 1 || !string.IsNullOrEmpty(options.Cursor)))
        {
            string message = ResourceStrings.GetString(-903212249);
            if (options.PageSize > 1)
            {
                message = message + ResourceStrings.GetString(-903213242) + options.PageSize + ResourceStrings.GetString(-903212068)
                          + (options.PageSize > 1 ? ResourceStrings.GetString(-903212096) : string.Empty);
            }
            if (!string.IsNullOrEmpty(options.Cursor))
            {
                message = message + ResourceStrings.GetString(-903212088) + options.Cursor;
            }
            message += ResourceStrings.GetString(-903216014);
            result.Message = message;
        }

        // The user check runs last, so it overrides the Status, message and validity set above,
        // though not after the early returns. Filter and user name are compared case-insensitively
        // through upper-casing.
        if (string.IsNullOrEmpty(userName))
        {
            result.Message = ResourceStrings.GetString(-903213324);
            result.Status = 1;
            result.IsValid = false;
        }
        else if (!options.Filter.ToUpperInvariant().Equals(userName.ToUpperInvariant()))
        {
            result.Message = ResourceStrings.GetString(-903213427);
            result.Status = 2;
            result.IsValid = false;
        }

        return result;
    }

    /// <summary>
    /// A valid request needs a Source exactly equal to one fixed resource string, giving Status 8.
    /// Any other source gives Status 2.
    /// </summary>
    private static ValidationResult ValidateRequest(ItemBase.RequestState state)
    {
        ValidationResult result = new ValidationResult();
        result.Message = string.Empty;
        result.IsValid = false;
        result.IsExpanded = false;
        result.Status = 0;

        if (!ResourceStrings.GetString(-903215005).Equals(state.Source))
        {
            result.Message = ResourceStrings.GetString(-903213481);
            result.Status = 2;
            result.IsValid = false;
        }
        else
        {
            result.Message = ResourceStrings.GetString(-903213553);
            result.IsValid = true;
            result.Status = 8;
        }
        return result;
    }

    /// <summary>
    /// Unlike the query check, the user name must equal group.Key exactly, case included. An empty
    /// name gives Status 1 and any other mismatch Status 2.
    /// </summary>
    private static ValidationResult ValidateGroup(ItemBase item, ItemBase.ResultGroup group, string userName)
    {
        ValidationResult result = new ValidationResult();
        result.Message = string.Empty;
        result.IsValid = false;
        result.IsExpanded = false;
        result.IsGroup = true;
        result.Status = 0;

        if (!userName.Equals(group.Key))
        {
            if (string.IsNullOrEmpty(userName))
            {
                result.Message = ResourceStrings.GetString(-903213324);
                result.Status = 1;
                result.IsValid = false;
            }
            else
            {
                result.Message = ResourceStrings.GetString(-903213427);
                result.Status = 2;
                result.IsValid = false;
            }
            return result;
        }

        // An error text gives Status 2. Activated and expired gives Status 5, valid, when expired
        // use is allowed, else Status 3. Activated and current gives Status 9. Not activated gives
        // Status 2.
        LicenseStatus status = LicenseStatusProvider.GetStatus();
        if (!string.IsNullOrEmpty(status.Error))
        {
            result.Message = ResourceStrings.GetString(-903212682) + status.Error;
            result.Status = 2;
            result.IsValid = false;
        }
        else if (status.IsActivated)
        {
            if (status.IsExpired)
            {
                result.Message = ResourceStrings.GetString(-903212693);
                if (status.AllowsExpiredUse)
                {
                    result.Status = 5;
                    result.IsValid = true;
                }
                else
                {
                    result.Status = 3;
                    result.IsValid = false;
                }
            }
            else
            {
                result.Message = ResourceStrings.GetString(-903212584);
                result.Status = 9;
                result.IsValid = true;
            }
        }
        else
        {
            result.Message = ResourceStrings.GetString(-903212550);
            result.IsValid = false;
            result.Status = 2;
        }

        // FeatureValue comes from the first item found whether or not the result is valid, and
        // stays 0 when none is found.
        List<FeatureEntry> features = item.FindItems((string)null, false);
        if (features.Count > 0)
        {
            result.FeatureValue = features[0].Value;
        }
        return result;
    }

    /// <summary>
    /// Leaves the result unchanged when the item has no tags. Each tag's first match overwrites
    /// FeatureValue, so the last matching tag wins. When no tag matches, only the message changes
    /// and validity stays as it was.
    /// </summary>
    private static void ApplyFeatures(ItemBase item, ref ValidationResult result)
    {
        if (item.tags.Count <= 0)
        {
            return;
        }

        bool matched = false;
        foreach (string tag in item.tags)
        {
            List<FeatureEntry> matches = item.FindItemsIn(tag, result.IsGroup, result.Features, false);
            if (matches.Count > 0)
            {
                result.FeatureValue = matches[0].Value;
                matched = true;
            }
        }

        if (!matched)
        {
            string names = string.Empty;
            if (item.tags.Count == 1)
            {
                names = item.tags[0];
            }
            else
            {
                // For tags A, B and C this builds A, sep, B, sep, final separator, C: each tag but
                // the last is followed by the separator, and the last is preceded by the final
                // one.
                for (int i = 0; i < item.tags.Count; i++)
                {
                    if (i == item.tags.Count - 1)
                    {
                        names = names + ResourceStrings.GetString(-903213232) + item.tags[i];
                    }
                    else
                    {
                        names = names + item.tags[i] + ResourceStrings.GetString(-903213242);
                    }
                }
            }
            result.Message = ResourceStrings.GetString(-903213235) + names;
        }
    }
}
