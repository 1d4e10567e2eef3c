using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Ixledor.UiElements.web;
using log4net;

/// <summary>
/// Affine point on a binary-field curve. Null X and Y together mean the point at infinity.
/// </summary>
internal sealed class ExtensionElement : EncodedPayloadBase
{
	public ExtensionElement(DualKeyedBase curve, FieldElement x, FieldElement y) : this(curve, x, y, false)
	{
	}

	public ExtensionElement(DualKeyedBase curve, FieldElement x, FieldElement y, bool compressed) : base(curve, x, y, compressed)
	{
		// X and Y must be both null or both set. One without the other throws.
		if (x != null && y == null || (x == null && y != null))
		{
			throw new ArgumentException(StringLookup.cla(1249673260));
		}
		if (x != null)
		{
			// Both coordinates, and the curve coefficient used in the sums, must belong to the
			// same field.
			BinaryFieldElement.CheckCompatible(this.X, this.Y);
			BinaryFieldElement.CheckCompatible(this.X, this.Curve.GetPrimary());
		}
	}

	protected internal override bool IsNonZero()
	{
		// The && means Y is multiplied by the inverse of X only after the X test has passed.
		return this.GetX().ToBigNumber().dfd() != 0 && this.GetY().Multiply(this.GetX().Inverse()).ToBigNumber().dey(0);
	}

	public override CurvePoint2 Add(CurvePoint2 other)
	{
		ExtensionElement.CheckSameCurve(this, other);
		// A point of another subclass fails this cast with InvalidCastException.
		return this.CombineWith((ExtensionElement)other);
	}

	internal ExtensionElement CombineWith(ExtensionElement other)
	{
		// Infinity is the identity. The other operand is returned as the same instance, not a
		// copy.
		if (this.IsInfinity())
		{
			return other;
		}
		if (other.IsInfinity())
		{
			return this;
		}
		FieldElement otherX = (BinaryFieldElement)other.GetX();
		FieldElement otherY = (BinaryFieldElement)other.GetY();
		// On a valid curve the only other point with this X is the negation, so the sum is the
		// identity, which is taken from the curve.
		if (this.X.Equals(otherX))
		{
			if (this.Y.Equals(otherY))
			{
				return (ExtensionElement)this.Double();
			}
			return (ExtensionElement)this.Curve.__n9594c4094803fe0af6dbe3b5();
		}
		else
		{
			// Chord case: λ = (y1+y2)/(x1+x2) and x3 = λ² + λ + x1 + x2 + a. In characteristic 2,
			// Add is also subtraction.
			FieldElement sumX = this.X.Add(otherX);
			BinaryFieldElement lambda = (BinaryFieldElement)this.Y.Add(otherY).Divide(sumX);
			BinaryFieldElement newX = (BinaryFieldElement)lambda.Square().Add(lambda).Add(sumX).Add(this.Curve.GetPrimary());
			return new ExtensionElement(this.Curve, newX, lambda.Multiply(this.X.Add(newX)).Add(newX).Add(this.Y), this.IsCompressed);
		}
	}

	private static void CheckSameCurve(CurvePoint2 a, CurvePoint2 b)
	{
		if (!a.Curve.Equals(b.Curve))
		{
			throw new ArgumentException(StringLookup.cla(1249673244));
		}
	}

	public override CurvePoint2 Negate()
	{
		// In characteristic 2, -(x, y) is (x, x + y).
		return new ExtensionElement(this.Curve, this.X, this.X.Add(this.Y), this.IsCompressed);
	}

	public override CurvePoint2 Double()
	{
		if (this.IsInfinity())
		{
			return this;
		}
		// A point with X zero is its own negation, so doubling it gives infinity. Returning early
		// also keeps Divide from receiving a zero X.
		if (this.X.ToBigNumber().dfd() == 0)
		{
			return this.Curve.__n9594c4094803fe0af6dbe3b5();
		}
		// Tangent case: λ = x + y/x and x3 = λ² + λ + a. The new Y adds scalar to λ before
		// multiplying by x3.
		BinaryFieldElement lambda = (BinaryFieldElement)this.X.Add(this.Y.Divide(this.X));
		BinaryFieldElement newX = (BinaryFieldElement)lambda.Square().Add((FieldElement)lambda).Add(this.Curve.GetPrimary());
		FieldElement scalar = this.Curve.Resolve(BigNumber.ws);
		return new ExtensionElement(this.Curve, newX, this.X.Square().Add(newX.Multiply(lambda.Add(scalar))), this.IsCompressed);
	}
}

internal sealed class StoreBrowserWindow : BrowserWindow
{
	public StoreBrowserWindow()
	{
		base.Size = new global::System.Drawing.Size(730, 500);
		base.ShowingNewPage += new ShowPageHandler(this.OnShowingNewPage);
	}

	/// <summary>
	/// Runs on every page the window shows. Only the matching host is handled, and that page closes
	/// the window. new Uri throws on a relative or malformed string.
	/// </summary>
	private void OnShowingNewPage(BrowserWindow events, string data)
	{
		Uri uri = new Uri(data);
		if (uri.Host.Equals(StringLookup.cla(1249661831)))
		{
			string query = uri.Query;
			string text = null;
			string text2 = null;
			string text3 = null;
			if (query != null && !query.Equals(string.Empty))
			{
				text = HttpUtility.ParseQueryString(query).Get(StringLookup.cla(1249648307));
			}
			string[] source = uri.AbsolutePath.Split(new string[]
			{
				StringLookup.cla(1249651927)
			}, StringSplitOptions.RemoveEmptyEntries);
			// The path segments are read only when there are exactly three, taking the second and
			// third.
			if (source.Length == 3)
			{
				text2 = source[1];
				text3 = source[2];
			}
			// Only non-empty values are added. DoStore is still called with an empty collection
			// when nothing was found.
			global::System.Collections.Specialized.NameValueCollection nameValueCollection = new global::System.Collections.Specialized.NameValueCollection();
			if (!string.IsNullOrEmpty(text))
			{
				nameValueCollection[StringLookup.cla(1249648307)] = text;
			}
			if (!string.IsNullOrEmpty(text2))
			{
				nameValueCollection[StringLookup.cla(1249648316)] = text2;
			}
			if (!string.IsNullOrEmpty(text3))
			{
				nameValueCollection[StringLookup.cla(1249648272)] = text3;
			}
			Ixledor.gopher.Lib.DoStore(nameValueCollection);
			base.Close();
		}
	}
}

internal sealed class TrialTracker : RegistryStore
{
	/// <summary>
	/// Checks run in order: a last use dated in the future, a stored expiry or a count above
	/// MaxUses means Expired; a count equal to MaxUses or a stored lock means Limited. With MaxUses
	/// 6 and UseCount 5, the first flagged start on a new day sets the count to 6 but stays Trial,
	/// and the next call returns Limited.
	/// </summary>
	public void Evaluate(bool FirstReg_FirstDailyStart)
	{
		if ((this.HasLastUse && this.LastUse > RegistryStore.Now()) || this.IsExpired || this.UseCount > this.MaxUses)
		{
			this.IsExpired = true;
			this.IsLocked = true;
			this.IsActive = true;
			this.IsPermitted = false;
			this.State = TrialState.Expired;
		}
		else if (this.UseCount == this.MaxUses || this.IsLocked)
		{
			this.IsLocked = true;
			this.IsActive = true;
			this.IsPermitted = false;
			this.State = TrialState.Limited;
		}
		else
		{
			// The count rises at most once per calendar day, and only on a start with the flag
			// set.
			if (FirstReg_FirstDailyStart && (!this.HasLastUse || this.LastUse.Date != RegistryStore.Now().Date))
			{
				this.UseCount++;
			}
			this.IsExpired = false;
			this.IsLocked = false;
			this.IsActive = true;
			this.IsPermitted = true;
			this.State = TrialState.Trial;
		}
		if (this.UseCount > this.MaxUses)
		{
			this.IsExpired = true;
			this.IsLocked = true;
			this.IsActive = true;
			this.IsPermitted = false;
			this.State = TrialState.Expired;
		}
	}

	/// <summary>
	/// Missing values fall back to now for FirstUse, to FirstUse for LastUse, to false for both
	/// flags and to 0 for the count. Text that Convert cannot parse throws FormatException.
	/// </summary>
	public void LoadState()
	{
		this.Key = this.OpenOrCreateKey();
		this.FirstUse = this.ReadDate(StringLookup.cla(1249676160), RegistryStore.Now());
		this.LastUse = this.ReadDate(StringLookup.cla(1249676191), this.FirstUse);
		this.IsLocked = Convert.ToBoolean(this.ReadString(StringLookup.cla(1249676144), false.ToString()));
		this.IsExpired = Convert.ToBoolean(this.ReadString(StringLookup.cla(1249676101), false.ToString()));
		this.UseCount = Convert.ToInt32(this.ReadString(StringLookup.cla(1249676073), 0.ToString()));
	}

	public void SaveState()
	{
		if (this.Key == null)
		{
			this.Key = this.OpenOrCreateKey();
		}
		this.Key.SetValue(StringLookup.cla(1249676160), DesStringCipher.EncryptValue(this.FirstUse));
		// LastUse is saved as the current time, not the field, so every save records a use at save
		// time.
		this.Key.SetValue(StringLookup.cla(1249676191), DesStringCipher.EncryptValue(RegistryStore.Now()));
		this.Key.SetValue(StringLookup.cla(1249676144), DesStringCipher.Encrypt(this.IsLocked.ToString()));
		this.Key.SetValue(StringLookup.cla(1249676101), DesStringCipher.Encrypt(this.IsExpired.ToString()));
		this.Key.SetValue(StringLookup.cla(1249676073), DesStringCipher.Encrypt(this.UseCount.ToString()));
		this.Key.CreateSubKey(StringLookup.cla(1249676951));
		this.Key.CreateSubKey(StringLookup.cla(1249676901));
		// Flush forces the values to be written before this method returns.
		this.Key.Flush();
	}

	/// <summary>
	/// After the replace, the loops read indices 0–31, so exactly 32 upper-case hex digits must
	/// remain. Each digit of the second half selects input[0..15] by its value, and each digit of
	/// the first half selects input[16..31]. For example, a 'C' at index 16 yields input[12], and a
	/// '2' at index 0 yields input[18]. Every output character comes from the input, so new Guid
	/// always receives 32 hex digits.
	/// </summary>
	public static string EncodeGuid(Guid guid)
	{
		string input = guid.ToString().Replace(StringLookup.cla(1249672210), string.Empty).ToUpper();
		string text = string.Empty;
		for (int i = 16; i < 32; i++)
		{
			if (input[i] <= '9')
			{
				text += input[(int)(input[i] - '0')].ToString();
			}
			else
			{
				text += input[(int)checked(input[i] - 'A' + '\n')].ToString();
			}
		}
		for (int i = 0; i < 16; i++)
		{
			if (input[i] <= '9')
			{
				text += input[(int)(input[i] - '0' + '\u0010')].ToString();
			}
			else
			{
				text += input[(int)(input[i] - 'A' + '\u001a')].ToString();
			}
		}
		return string.Format(StringLookup.cla(1249676127), new Guid(text)).ToUpper();
	}

	public bool HasLastUse;

	public bool IsLocked;

	public bool IsExpired;

	public bool IsActive;

	public bool IsPermitted;

	public DateTime LastUse;

	public int MaxUses;

	public DateTime FirstUse;

	public TrialState State;

	public int UseCount;
}

[DefaultMember("Item")]
internal sealed class ServiceCollection : global::System.Collections.IEnumerable
{
	/// <summary>
	/// Calling with no arguments yields an empty collection. ArrayList keeps nulls and duplicates
	/// as given.
	/// </summary>
	public ServiceCollection(params SerializableKey[] args)
	{
		this.AddRange(args);
	}

	public int GetCount()
	{
		return this.items.Count;
	}

	public global::System.Collections.IEnumerator GetEnumerator()
	{
		return this.items.GetEnumerator();
	}

	public void AddRange(SerializableKey[] keys)
	{
		// A null array throws NullReferenceException at Length.
		SerializableKey[] array = keys;
		for (int i = 0; i < array.Length; i++)
		{
			SerializableKey value = array[i];
			this.items.Add(value);
		}
	}

	private readonly global::System.Collections.ArrayList items = new global::System.Collections.ArrayList();
}

// Virtualized members of ProductBase that no job calls; the interpreter that runs them is absent.
internal abstract partial class ProductBase
{
	public void Refresh()
	{
		EmbeddedResources.GetSharedInstance().dgq(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "IP5>HB4kji", new object[]
		{
			this
		});
	}

	private static List<long> DecodeNumbers(string str)
	{
		return (List<long>)EmbeddedResources.GetSharedInstance().zl(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "*AM2>B4kji", new object[]
		{
			str
		});
	}

	public List<e> FindEntries(string a, bool b)
	{
		return (List<e>)EmbeddedResources.GetSharedInstance().zl(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "4;_^DB4kji", new object[]
		{
			this,
			a,
			b
		});
	}

	public List<e> MergeEntries(string a, bool b, List<e> c, bool d)
	{
		return (List<e>)EmbeddedResources.GetSharedInstance().zl(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "MrJA^B4kji", new object[]
		{
			this,
			a,
			b,
			c,
			d
		});
	}

	internal string Transform(string a)
	{
		return (string)EmbeddedResources.GetSharedInstance().zl(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "`q<tWB4kji", new object[]
		{
			this,
			a
		});
	}

	protected int GetNumericValue(string a)
	{
		return (int)EmbeddedResources.GetSharedInstance().zl(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "dGJSLB4kji", new object[]
		{
			this,
			a
		});
	}

	protected int CountEntries(List<e> list)
	{
		return (int)EmbeddedResources.GetSharedInstance().zl(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "%P27*B4kji", new object[]
		{
			this,
			list
		});
	}

	public int CountRecords(ProbeResult a)
	{
		return (int)EmbeddedResources.GetSharedInstance().zl(EmbeddedResources.GetResourceStream_979060f722a24c90ae7dfcab348b9581(), "5;m.eB4kji", new object[]
		{
			this,
			a
		});
	}
}
