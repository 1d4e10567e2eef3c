/*
 * Holds byte-array values with equality and hashing, and tracks a product's trial period through a
 * TrialState2 object. TrialManager keys that state by a value derived from a product GUID. It
 * loads, evaluates and saves the state on start, and exposes its fields through getters and
 * setters.
 */
using System;
using System.Windows.Forms;

internal sealed class ValidationError : LicenseException
{
    public ValidationError(string message)
        : base(message)
    {
    }
}
/// <summary>
/// The byte array is kept as given and is never null. Equality and hashing read it through the
/// virtual GetBytes.
/// </summary>
internal abstract class BinaryValue : ComparableNode, IItemSource, IByteValue
{
    internal byte[] Bytes;
    internal BinaryValue(byte[] bytes)
        : base()
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringLookup.Get(1249663956));
        }
        this.Bytes = bytes;
    }
    /// <summary>
    /// Only a ByteValueType can be equal; the byte contents are then compared.
    /// </summary>
    protected override bool IsEqualTo(ComparableNode other)
    {
        ByteValueType value = other as ByteValueType;
        if (value == null)
        {
            return false;
        }
        return ByteArrayUtil.AreEqual(this.GetBytes(), value.GetBytes());
    }
    protected override int GetHashValue()
    {
        byte[] data = this.GetBytes();
        int hash = 0;
        for (int index = 0; index != data.Length; index++)
        {
            // XORs each byte shifted left by index mod 4. For bytes {1, 1} this is 1<<0 ^ 1<<1 =
            // 3.
            hash ^= (data[index] & 0xFF) << index % 4;
        }
        return hash;
    }
    public virtual byte[] GetBytes()
    {
        return this.Bytes;
    }
    public override string ToString()
    {
        // The hex form comes back as ASCII bytes and is decoded into text after a prefix.
        byte[] hex = HexCodec.FromBytes(this.Bytes);
        return StringLookup.Get(1249663907) + System.Text.Encoding.ASCII.GetString(hex, 0, hex.Length);
    }
}
internal sealed class TrialManager : System.IDisposable
{
    private readonly TrialState2 state = new TrialState2();
    public TrialManager(int trialDays, System.Guid productId)
    {
        state.TrialDays = trialDays;
        state.SubKeyName = TrialState2.PermuteGuid(productId);
    }
    /// <summary>
    /// Loading must come first so Evaluate works on the stored values before Save writes them back.
    /// </summary>
    public void Start()
    {
        state.Load();
        state.Evaluate();
        state.Save();
    }
    public void Refresh()
    {
        state.Save();
    }
    /// <summary>
    /// Clears the flags and restarts the period from now, so ExpiresOn is now plus TrialDays. It
    /// then deletes the stored keys and closes Key, which must be non-null here.
    /// </summary>
    public void Reset()
    {
        state.IsTampered = false;
        state.IsExpired = false;
        state.IsChecked = false;
        state.IsActive = false;
        state.StartedOn = RegistryStore.Now();
        state.ExpiresOn = state.StartedOn.AddDays(state.TrialDays);
        state.LastSeen = RegistryStore.Now();
        state.Status = TrialState.None;
        state.DaysLeft = state.TrialDays;
        state.DeleteKeys();
        state.Key.Close();
        state.Key = null;
    }
    public void Dispose()
    {
        if (state.Key != null)
        {
            state.Key.Close();
        }
    }
    public System.DateTime GetInstallDate()
    {
        return state.StartedOn;
    }
    /// <summary>
    /// LastSeen is raised to the new install date if it was earlier, so it is never before
    /// StartedOn.
    /// </summary>
    public void SetInstallDate(System.DateTime installDate)
    {
        state.StartedOn = installDate;
        if (state.LastSeen < state.StartedOn)
        {
            state.LastSeen = state.StartedOn;
        }
    }
    /// <summary>
    /// Each accessor from here on returns or sets one state field directly, with no recomputation.
    /// </summary>
    public bool IsActivated()
    {
        return state.IsExpired;
    }
    public void SetActivated(bool activated)
    {
        state.IsExpired = activated;
    }
    public int GetTrialDays()
    {
        return state.TrialDays;
    }
    public int GetUsedDays()
    {
        return state.DaysLeft;
    }
    public System.DateTime GetExpiryDate()
    {
        return state.ExpiresOn;
    }
    public bool IsBlocked()
    {
        return state.IsChecked;
    }
    public bool IsRegistered()
    {
        return state.IsTampered;
    }
    public bool IsRestricted()
    {
        return state.IsActive;
    }
    public System.DateTime GetLastCheck()
    {
        return state.LastSeen;
    }
    public TrialState GetState()
    {
        return state.Status;
    }
}
