/*
 * Wraps a backing record that holds a lifetime in days and a key name derived from a product Guid,
 * and exposes its fields through getters and a few setters. Activate runs aax, aaw and aay on it
 * in that order, while Refresh repeats only aay. Dispose closes Key while it is still set.
 */
using System;

internal sealed class LeaseSession : IDisposable
{
    readonly ck data;

    public LeaseSession(int lifetimeDays, Guid productGuid)
    {
        data = new ck();
        data.aav = lifetimeDays;
        data.KeyName = ck.aaw(productGuid);
    }

    public void Activate()
    {
        data.aax();
        data.aaw();
        data.aay();
    }

    public void Refresh()
    {
        data.aay();
    }

    public void Reset()
    {
        data.aap = false;
        data.aao = false;
        data.aaq = false;
        data.aar = false;

        data.aat = RegistryStore.GetCurrentTime();
        // Expiry follows from the new start time: a 30-day lifetime gives an expiry 30 days after
        // this call, and the remaining-day count goes back to the full lifetime.
        data.aan = data.aat.AddDays(data.aav);
        data.aas = RegistryStore.GetCurrentTime();
        data.aau = default(StatusCode);

        data.aam = data.aav;
        data.Reset();

        data.Key.Close();
        // Clearing Key after closing it keeps Dispose from closing it a second time.
        data.Key = null;
    }

    public void Dispose()
    {
        if (data.Key != null)
        {
            data.Key.Close();
        }
    }

    public DateTime GetStartTime()
    {
        return data.aat;
    }

    public void SetStartTime(DateTime dateTime)
    {
        data.aat = dateTime;
        // Last-seen never stays earlier than the start: moving the start past it pulls it forward
        // to the same time.
        if (data.aas < data.aat)
        {
            data.aas = data.aat;
        }
    }

    public bool IsEnabled()
    {
        return data.aao;
    }

    public void SetEnabled(bool value)
    {
        data.aao = value;
    }

    public int GetLifetimeDays()
    {
        return data.aav;
    }

    public int GetRemainingDays()
    {
        return data.aam;
    }

    public DateTime GetExpiryTime()
    {
        return data.aan;
    }

    public bool IsPaused()
    {
        return data.aaq;
    }

    public bool IsActive()
    {
        return data.aap;
    }

    public bool IsLocked()
    {
        return data.aar;
    }

    public DateTime GetLastSeen()
    {
        return data.aas;
    }

    public StatusCode GetState()
    {
        return data.aau;
    }
}
