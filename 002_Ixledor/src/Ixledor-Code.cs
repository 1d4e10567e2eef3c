using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ixledor;
using Ixledor.UiElements;
using log4net;

internal sealed class ULongValue : CopyableValue
{
	private ulong storedValue;

	public ULongValue()
	{
	}

	public ulong UnsignedValue()
	{
		return storedValue;
	}

	public void UnsignedValue(ulong newValue)
	{
		storedValue = newValue;
	}

	public override object Value
	{
		get
		{
			return UnsignedValue();
		}
		set
		{
			// Casts run unchecked, so negative inputs wrap. For example, (short)-1 becomes
			// 18446744073709551615.
			if (value is short)
			{
				UnsignedValue((ulong)(short)value);
			}
			else if (value is int)
			{
				UnsignedValue((ulong)(int)value);
			}
			else if (value is long)
			{
				UnsignedValue((ulong)(long)value);
			}
			else if (value is float)
			{
				UnsignedValue((ulong)(float)value);
			}
			else if (value is double)
			{
				UnsignedValue((ulong)(double)value);
			}
			else
			{
				// Convert.ToUInt64 throws OverflowException for negative values and returns 0 for
				// null.
				UnsignedValue(Convert.ToUInt64(value));
			}
		}
	}

	public override CopyableValue Clone()
	{
		ULongValue copy = new ULongValue();
		copy.UnsignedValue(storedValue);
		copy.Tag(Tag());
		return copy;
	}

	public override ValueKind Kind
	{
		get
		{
			return ValueKind.UInt64;
		}
	}

	public override CopyableValue CopyFrom(CopyableValue source)
	{
		// The tag is copied before the kind is checked, so an unsupported kind throws after the
		// tag has already changed.
		Tag(source.Tag());
		switch (source.Kind)
		{
		case ValueKind.Char:
			UnsignedValue((ulong)Convert.ToByte(((LicenseBase)source).GetValue()));
			break;
		case ValueKind.Int32:
			UnsignedValue((ulong)((Int64Value)source).GetValue());
			break;
		case ValueKind.Int16:
			UnsignedValue((ulong)((ShortValue)source).Value());
			break;
		case ValueKind.Double:
			UnsignedValue((ulong)((DoubleValue)source).GetValue());
			break;
		case ValueKind.SByte:
			UnsignedValue((ulong)((VariantSByte)source).GetValue());
			break;
		case ValueKind.Single:
			UnsignedValue((ulong)((DoubleValue2)source).GetValue());
			break;
		case ValueKind.UInt16:
			UnsignedValue((ulong)((Int16Value)source).GetValue());
			break;
		case ValueKind.Int64:
			UnsignedValue((ulong)((LongTag)source).GetValue());
			break;
		case ValueKind.UInt64:
			UnsignedValue(((ULongValue)source).UnsignedValue());
			break;
		case ValueKind.Enum:
			UnsignedValue(Convert.ToUInt64(((EnumValueHolder)source).GetValue()));
			break;
		case ValueKind.DateTime:
			UnsignedValue(Convert.ToUInt64(((DateTimeValue)source).GetValue()));
			break;
		case ValueKind.IntPtr:
			UnsignedValue((ulong)((PointerValue)source).GetValue().ToInt64());
			break;
		case ValueKind.UIntPtr:
			UnsignedValue((ulong)((NativeIntTag)source).GetValue().ToUInt64());
			break;
		case ValueKind.Boolean:
			UnsignedValue((ulong)((BooleanValue)source).GetValue());
			break;
		case ValueKind.Byte:
			UnsignedValue((ulong)((EmptyValue)source).GetValue());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}

public class SiteTrackingControl : UserControl
{
	private bool ready;

	public SiteTrackingControl()
	{
	}

	protected virtual void OnStateChanged(bool isReady)
	{
	}

	public bool IsReady()
	{
		return ready;
	}

	public void SetReady(bool isReady)
	{
		// The state is stored before the callback, and exceptions from OnStateChanged are
		// swallowed, so the new value holds even if an override throws.
		ready = isReady;
		try
		{
			OnStateChanged(ready);
		}
		catch (Exception)
		{
		}
	}

	public override ISite Site
	{
		get { return base.Site; }
		set
		{
			base.Site = value;
			// Every assigned site is registered, including null.
			ComponentSupport.RegisterSite(value);
		}
	}
}

internal sealed class PayloadContentBuilder : SerializableKey
{
	private readonly DualKeyedBase key;

	private readonly ObjectIdentifier algorithm;

	private readonly byte[] payload;

	public PayloadContentBuilder(DualKeyedBase key, byte[] payload)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(1249688032));
		}
		this.key = key;
		// The payload is copied, so later changes to the caller's array do not reach the encoded
		// output.
		this.payload = ByteArrayUtil.Clone(payload);
		if (key is GenericTypeReference)
		{
			algorithm = AlgorithmIds.GenericKeyAlgorithm;
		}
		else
		{
			if (!(key is DsaKeySource))
			{
				throw new ArgumentException(StringLookup.GetString(1249688047));
			}
			algorithm = AlgorithmIds.DsaAlgorithm;
		}
	}

	public override ComparableNode GetItem()
	{
		ServiceCollection items = new ServiceCollection(new SerializableKey[0]);
		// The constructor only ever sets one of these two ids, so both key parts are always
		// written. The order is primary, then secondary, then the optional payload.
		if (algorithm.Equals(AlgorithmIds.GenericKeyAlgorithm) || algorithm.Equals(AlgorithmIds.DsaAlgorithm))
		{
			items.AddRange(new SerializableKey[] { new ListExpression(key.GetPrimary()).GetItem() });
			items.AddRange(new SerializableKey[] { new ListExpression(key.GetSecondary()).GetItem() });
		}
		if (payload != null)
		{
			items.AddRange(new SerializableKey[] { new OctetStringNode(payload) });
		}
		return new TagList(items);
	}
}

internal sealed class EmbeddedResources
{
	private static BackingStore sharedStore;

	[ThreadStatic]
	private static Stream resourceStream;

	/// <summary>
	/// The lock makes every caller share one store, each wrapped in a new ThreadSafeWrapper.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public static ThreadSafeWrapper GetSharedInstance()
	{
		if (sharedStore != null)
		{
			return new ThreadSafeWrapper(sharedStore);
		}
		sharedStore = new BackingStore();
		return new ThreadSafeWrapper(sharedStore);
	}

	/// <summary>
	/// The stream is per thread because the field is ThreadStatic. If the resource is missing it
	/// stays null and lookup is retried on the next call.
	/// </summary>
	public static Stream GetResourceStream()
	{
		if (resourceStream != null)
		{
			return resourceStream;
		}
		resourceStream = typeof(EmbeddedResources).Assembly.GetManifestResourceStream("979060f722a24c90ae7dfcab348b9581");
		return resourceStream;
	}
}

internal abstract class UnsetValue : CopyableValue
{
	protected UnsetValue()
	{
	}

	/// <summary>
	/// Reading or setting Value always throws, so callers must check IsUnset first.
	/// </summary>
	public override object Value
	{
		get
		{
			throw new InvalidOperationException();
		}
		set
		{
			throw new InvalidOperationException();
		}
	}

	public override bool IsUnset
	{
		get
		{
			return true;
		}
	}
}

internal static class ArrayComparer
{
	public static bool AreEqual(int[] first, int[] second)
	{
		// Also true when both are null.
		if (first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i = unchecked(i + 1))
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}
}

internal sealed class Sha1Hasher : HashAlgorithmBase
{
	private int h1;

	private int h2;

	private int h3;

	private int h4;

	private int h5;

	private int wordOffset;

	private readonly int[] words = new int[80];

	public Sha1Hasher()
	{
		Reset();
	}

	/// <summary>
	/// Needs 20 bytes from offset in output. The state is reset afterwards, so the instance can
	/// hash a new message.
	/// </summary>
	public override int FinishHash(byte[] output, int offset)
	{
		Finish();
		UnpackWord(h1, output, offset);
		UnpackWord(h2, output, offset + 4);
		UnpackWord(h3, output, offset + 8);
		UnpackWord(h4, output, offset + 12);
		UnpackWord(h5, output, offset + 16);
		Reset();
		return 20;
	}

	private static int Choose(int x, int y, int z)
	{
		return (x & y) | (~x & z);
	}

	private static int Majority(int x, int y, int z)
	{
		return (x & y) | (x & z) | (y & z);
	}

	public override int GetHashSize()
	{
		return 20;
	}

	private static int Parity(int x, int y, int z)
	{
		return x ^ y ^ z;
	}

	internal override void ProcessBlock()
	{
		// Expands the 16 input words to 80, each rotated left by 1.
		for (int i = 16; i < 80; i++)
		{
			int t = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
			words[i] = t << 1 | (int)((uint)t >> 31);
		}
		int A = h1;
		int B = h2;
		int C = h3;
		int D = h4;
		int E = h5;
		int idx = 0;
		// Each loop runs five steps four times, giving 20 steps per round and 80 in all, so idx
		// ends at 80. (x << 30 | x >>> 2) is a rotate left by 30.
		for (int j = 0; j < 4; j++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Choose(B, C, D) + words[idx++] + 1518500249;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Choose(A, B, C) + words[idx++] + 1518500249;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Choose(E, A, B) + words[idx++] + 1518500249;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Choose(D, E, A) + words[idx++] + 1518500249;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Choose(C, D, E) + words[idx++] + 1518500249;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		for (int k = 0; k < 4; k++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Parity(B, C, D) + words[idx++] + 1859775393;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Parity(A, B, C) + words[idx++] + 1859775393;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Parity(E, A, B) + words[idx++] + 1859775393;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Parity(D, E, A) + words[idx++] + 1859775393;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Parity(C, D, E) + words[idx++] + 1859775393;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		for (int l = 0; l < 4; l++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Majority(B, C, D) + words[idx++] + -1894007588;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Majority(A, B, C) + words[idx++] + -1894007588;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Majority(E, A, B) + words[idx++] + -1894007588;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Majority(D, E, A) + words[idx++] + -1894007588;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Majority(C, D, E) + words[idx++] + -1894007588;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		for (int m = 0; m <= 3; m++)
		{
			E += ((A << 5) | (int)((uint)A >> 27)) + Parity(B, C, D) + words[idx++] + -899497514;
			B = (B << 30) | (int)((uint)B >> 2);
			D += ((E << 5) | (int)((uint)E >> 27)) + Parity(A, B, C) + words[idx++] + -899497514;
			A = (A << 30) | (int)((uint)A >> 2);
			C += ((D << 5) | (int)((uint)D >> 27)) + Parity(E, A, B) + words[idx++] + -899497514;
			E = (E << 30) | (int)((uint)E >> 2);
			B += ((C << 5) | (int)((uint)C >> 27)) + Parity(D, E, A) + words[idx++] + -899497514;
			D = (D << 30) | (int)((uint)D >> 2);
			A += ((B << 5) | (int)((uint)B >> 27)) + Parity(C, D, E) + words[idx++] + -899497514;
			C = (C << 30) | (int)((uint)C >> 2);
		}
		h1 += A;
		h2 += B;
		h3 += C;
		h4 += D;
		h5 += E;
		// Words 0..15 are cleared so a final partial block is zero-padded before AppendLength
		// writes into it.
		wordOffset = 0;
		for (int n = 0; n < 16; n++)
		{
			words[n] = 0;
		}
	}

	internal override void AppendLength(long bitLength)
	{
		// Words 14 and 15 hold the length. If data already occupies word 15, the current block is
		// processed first and the length goes into the next, zeroed block.
		if (wordOffset > 14)
		{
			ProcessBlock();
		}
		words[14] = (int)unchecked(bitLength >> 32);
		words[15] = (int)(bitLength & 0xFFFFFFFFu);
	}

	internal override void AppendWord(byte[] input, int offset)
	{
		words[wordOffset++] = ((input[offset] & 0xFF) << 24) | ((input[offset + 1] & 0xFF) << 16) | ((input[offset + 2] & 0xFF) << 8) | (input[offset + 3] & 0xFF);
		if (wordOffset == 16)
		{
			ProcessBlock();
		}
	}

	public override void Reset()
	{
		base.Reset();
		h1 = 1732584193;
		h2 = -271733879;
		h3 = -1732584194;
		h4 = 271733878;
		h5 = -1009589776;
		wordOffset = 0;
		for (int i = 0; i != words.Length; i++)
		{
			words[i] = 0;
		}
	}

	/// <summary>
	/// Big-endian. For example, 0x01020304 is written as 01 02 03 04.
	/// </summary>
	private static void UnpackWord(int word, byte[] output, int offset)
	{
		unchecked
		{
			output[offset++] = (byte)((uint)word >> 24);
			output[offset++] = (byte)((uint)word >> 16);
			output[offset++] = (byte)((uint)word >> 8);
			output[offset++] = (byte)word;
		}
	}
}

internal static class TypeCache
{
	public static readonly Type FirstKnownType;

	public static readonly Type GenericDefinitionType;

	public static readonly Type SecondKnownType;

	public static readonly Type ThirdKnownType;

	public static bool IsGenericOf(Type type)
	{
		// A non-generic type gives false, and a null type throws.
		return type.IsGenericType && type.GetGenericTypeDefinition() == GenericDefinitionType;
	}
}

internal sealed class ErrorReporter : Exceptions
{
	public ErrorReporter()
	{
	}

	public static new void ShowError(Errors error, string message, ILog logger, Form owner)
	{
		ErrorState state = new ErrorState();
		state.error = error;
		state.message = message;
		state.logger = logger;
		state.owner = owner;
		CrashReporter.ReportCode(state.error.errorCode, state.error.errorText);
		// With no owner, the main form is used both for marshaling and as the dialog parent.
		if (state.owner == null)
		{
			state.owner = MainForm.GetInstance();
		}
		// Invoke blocks the calling thread until the dialog call returns on the UI thread. The
		// crash code above is always reported first, on the calling thread.
		if (state.owner.InvokeRequired)
		{
			state.owner.Invoke(new ShowErrorAction(state.Show));
		}
		else
		{
			Ixledor.UiElements.Exceptions.ShowError(state.error, state.message, state.logger, state.owner);
		}
	}

	public static new void ShowErrorForException(Errors error, string message, ILog logger, Exception exception, Form owner)
	{
		ExceptionErrorState state = new ExceptionErrorState();
		state.error = error;
		state.message = message;
		state.logger = logger;
		state.exception = exception;
		state.owner = owner;
		CrashReporter.ReportCode(state.error.errorCode, state.error.errorText);
		if (state.owner == null)
		{
			state.owner = MainForm.GetInstance();
		}
		if (state.owner.InvokeRequired)
		{
			state.owner.Invoke(new ShowErrorAction(state.Show));
		}
		else
		{
			Ixledor.UiElements.Exceptions.ShowErrorForException(state.error, state.message, state.logger, state.exception, state.owner);
		}
	}

	private sealed class ErrorState
	{
		public Errors error;

		public string message;

		public ILog logger;

		public Form owner;

		public void Show()
		{
			Ixledor.UiElements.Exceptions.ShowError(error, message, logger, owner);
		}
	}

	private sealed class ExceptionErrorState
	{
		public Errors error;

		public string message;

		public ILog logger;

		public Exception exception;

		public Form owner;

		public void Show()
		{
			Ixledor.UiElements.Exceptions.ShowErrorForException(error, message, logger, exception, owner);
		}
	}

	private delegate void ShowErrorAction();
}

internal sealed class ContextBinding : ContextNodeBase
{
	private readonly EndpointKey key;

	/// <summary>
	/// The base name comes from key.GetScope(), so a null key throws before this constructor body
	/// runs.
	/// </summary>
	public ContextBinding(EndpointKey key, ContextInfo context)
		: base(context, key.GetScope().GetName())
	{
		this.key = key;
	}

	public EndpointKey GetContext()
	{
		return key;
	}
}

internal sealed class PropertyForm : Ixledor.UiElements.IxledorForm
{
	private string title;

	private System.Timers.Timer refreshTimer;

	private bool isActive;

	private IContainer components;

	private PropertyGrid propertyGrid;

	public PropertyForm(object selectedObject, string title = null)
		: this(title)
	{
		SetSelectedObject(selectedObject);
	}

	public PropertyForm(string title = null)
	{
		InitializeComponent();
		this.title = title;
		if (!string.IsNullOrWhiteSpace(this.title))
		{
			base.Text = this.title;
		}
		refreshTimer = new System.Timers.Timer();
		refreshTimer.AutoReset = true;
		refreshTimer.Interval = 1000.0;
		refreshTimer.Elapsed += OnRefreshTimer;
		refreshTimer.Enabled = false;
	}

	public object GetSelectedObject()
	{
		return propertyGrid.SelectedObject;
	}

	public void SetSelectedObject(object selectedObject)
	{
		if (selectedObject != null)
		{
			if (string.IsNullOrWhiteSpace(title) && selectedObject is Control)
			{
				Control control = selectedObject as Control;
				base.Text = control.Name;
			}
			// The timer runs only while an object is selected. A title passed to the constructor
			// takes precedence over the control's Name.
			refreshTimer.Enabled = true;
		}
		else
		{
			refreshTimer.Enabled = false;
		}
		propertyGrid.SelectedObject = selectedObject;
	}

	/// <summary>
	/// System.Timers.Timer raises Elapsed on a pool thread, so the call is re-posted to the UI
	/// thread through the state object.
	/// </summary>
	private void OnRefreshTimer(object sender, EventArgs e)
	{
		RefreshState state = new RefreshState();
		state.Owner = this;
		state.Sender = sender;
		state.Args = e;
		if (base.InvokeRequired)
		{
			base.Invoke(new RefreshAction(state.Run));
			return;
		}
		try
		{
			// The grid is refreshed only while this form is not the active window. Refresh errors
			// are written to the console so the timer keeps running.
			if (!isActive)
			{
				propertyGrid.Refresh();
			}
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
		}
	}

	private void OnActivated(object sender, EventArgs e)
	{
		isActive = true;
	}

	private void OnDeactivate(object sender, EventArgs e)
	{
		isActive = false;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		propertyGrid = new PropertyGrid();
		SuspendLayout();
		propertyGrid.Dock = DockStyle.Fill;
		propertyGrid.Location = new Point(0, 0);
		propertyGrid.Name = StringLookup.GetString(1249643045);
		propertyGrid.Size = new Size(589, 822);
		propertyGrid.TabIndex = 0;
		base.AutoScaleDimensions = new SizeF(12f, 24f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new Size(589, 822);
		base.Controls.Add(propertyGrid);
		base.Name = StringLookup.GetString(1249643064);
		base.Text = StringLookup.GetString(1249643064);
		base.Activated += OnActivated;
		base.Deactivate += OnDeactivate;
		ResumeLayout(false);
	}

	private sealed class RefreshState
	{
		public object Sender;

		public EventArgs Args;

		public PropertyForm Owner;

		public void Run()
		{
			Owner.OnRefreshTimer(Sender, Args);
		}
	}

	private delegate void RefreshAction();
}

internal sealed class BufferedByteWriter : IByteWriter
{
	private readonly IByteWriter inner;

	private readonly byte[] buffer;

	private int remaining;

	public BufferedByteWriter(IByteWriter inner, int bufferSize)
	{
		if (inner == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(1249674621));
		}
		// Sizes below 2 are rejected.
		if (bufferSize < 2)
		{
			throw new ArgumentException(StringLookup.GetString(1249674568), StringLookup.GetString(1249674541));
		}
		this.inner = inner;
		buffer = new byte[bufferSize];
	}

	public void Write(byte[] data)
	{
		lock (this)
		{
			// Zeroing remaining forces the next Fill to refill the buffer, so bytes buffered
			// before this call are never handed out afterwards.
			remaining = 0;
			inner.Write(data);
		}
	}

	public void WriteLong(long data)
	{
		lock (this)
		{
			remaining = 0;
			inner.WriteLong(data);
		}
	}

	public void WriteBlock(byte[] bytes)
	{
		Fill(bytes, 0, bytes.Length);
	}

	public void Write(byte[] bytes, int start, int length)
	{
		Fill(bytes, start, length);
	}

	private void Fill(byte[] bytes, int start, int length)
	{
		lock (this)
		{
			for (int i = 0; i < length; i++)
			{
				if (remaining < 1)
				{
					inner.Write(buffer, 0, buffer.Length);
					remaining = buffer.Length;
				}
				// Bytes are handed out from the end of the buffer backwards. When it runs out, the
				// whole buffer is refilled through inner.Write before continuing.
				bytes[start + i] = buffer[--remaining];
			}
		}
	}
}

internal static class Ascii85Codec
{
	/// <summary>
	/// Powers of 85 from 85^4 down to 85^0, indexed by position within a five-character group.
	/// </summary>
	private static readonly uint[] nibles = new uint[5] { 52200625u, 614125u, 7225u, 85u, 1u };

	public static byte[] Decode(string base84)
	{
		if (base84 == null)
		{
			throw new Exception();
		}
		using (MemoryStream memoryStream = new MemoryStream(base84.Length * 4 / 5))
		{
			int count = 0;
			uint tuple = 0u;
			int i = 0;
			string text = base84;
			checked
			{
				while (i < text.Length)
				{
					char c = text[i];
					// 'z' counts as a group only at a group boundary, where tuple is 0, so it
					// writes four zero bytes. Anywhere else it falls through to the range check
					// and throws.
					if (c == 'z' && count == 0)
					{
						WriteGroup(memoryStream, tuple, 0);
					}
					else
					{
						// Whitespace is below '!', so it is rejected like any other out-of-range
						// character.
						if (c < '!' || c > 'u')
						{
							throw new Exception();
						}
						// Each character adds (c - 33) times a power of 85, so '!'..'u' stand for
						// 0..84. The sum goes through long and is cast back unchecked, so a group
						// above 4294967295 wraps instead of throwing.
						tuple = (uint)unchecked(tuple + unchecked((long)(ulong)nibles[count]) * (long)(c - 33));
						count++;
						if (count == 5)
						{
							WriteGroup(memoryStream, tuple, 0);
							count = 0;
							tuple = 0u;
						}
					}
					i = unchecked(i + 1);
				}
				// A single trailing character cannot encode even one byte, so the input is
				// rejected.
				if (count == 1)
				{
					throw new Exception();
				}
				// A partial group is padded with 84 ('u') and only count - 1 bytes are kept. For
				// example, 3 trailing characters give padding 2, so 2 bytes are written.
				if (count > 1)
				{
					for (int j = count; j < 5; j++)
					{
						tuple = (uint)unchecked(tuple + 84L * unchecked((long)nibles[j]));
					}
					WriteGroup(memoryStream, tuple, 5 - count);
				}
				return memoryStream.ToArray();
			}
		}
	}

	/// <summary>
	/// Writes the group big-endian and drops the lowest padding bytes. Padding 0 writes 4 bytes,
	/// padding 3 writes 1.
	/// </summary>
	private static void WriteGroup(Stream stream, uint tuple, int padding)
	{
		checked
		{
			stream.WriteByte((byte)(tuple >> 24));
			if (padding != 3)
			{
				stream.WriteByte((byte)((tuple >> 16) & 0xFFu));
				if (padding != 2)
				{
					stream.WriteByte((byte)((tuple >> 8) & 0xFFu));
					if (padding != 1)
					{
						stream.WriteByte((byte)(tuple & 0xFFu));
					}
				}
			}
		}
	}
}
