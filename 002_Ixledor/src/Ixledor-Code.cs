/*
 * Holds small WinForms and data helpers: a control with a ready flag, an int-array comparer, a
 * generic-type check, an error reporter, a live property-grid window, a buffered byte source and
 * an Ascii85-style decoder. The error reporter and the property form work the same way: each packs
 * its call arguments into a small state object and, when the caller is off the UI thread, passes
 * that object's method to Control.Invoke so the real work runs on the owning form's thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ixledor;
using Ixledor.UiElements;
using log4net;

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

	/// <summary>
	/// Stores the flag before notifying, so an override of OnStateChanged that calls IsReady sees
	/// the new value; any exception thrown by the override is discarded and the flag stays set.
	/// </summary>
	public void SetReady(bool isReady)
	{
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
		// Each assigned value is passed on to ComponentSupport.RegisterSite after the base control
		// has stored it.
		set
		{
			base.Site = value;
			ComponentSupport.RegisterSite(value);
		}
	}
}

internal static class ArrayComparer
{
	public static bool AreEqual(int[] first, int[] second)
	{
		// Covers two references to the same array and both arguments being null, which compare
		// equal; a single null compares unequal.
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

internal static class TypeCache
{
	public static readonly Type FirstKnownType;

	public static readonly Type GenericDefinitionType;

	public static readonly Type SecondKnownType;

	public static readonly Type ThirdKnownType;

	/// <summary>
	/// Reads type.IsGenericType, so a null argument throws instead of returning false.
	/// </summary>
	public static bool IsGenericOf(Type type)
	{
		return type.IsGenericType && type.GetGenericTypeDefinition() == GenericDefinitionType;
	}
}

internal sealed class ErrorReporter : Exceptions
{
	public ErrorReporter()
	{
	}

	/// <summary>
	/// The error code is sent to CrashReporter before any dialog is shown. A null owner falls back
	/// to MainForm.GetInstance(). Invoke is synchronous, so a call from a worker thread waits until
	/// the UI thread has run Show.
	/// </summary>
	public static new void ShowError(Errors error, string message, ILog logger, Form owner)
	{
		ErrorState state = new ErrorState();
		state.error = error;
		state.message = message;
		state.logger = logger;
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
			Ixledor.UiElements.Exceptions.ShowError(state.error, state.message, state.logger, state.owner);
		}
	}

	/// <summary>
	/// Same sequence as ShowError, with the exception carried through to the dialog.
	/// </summary>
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

internal sealed class PropertyForm : Ixledor.UiElements.IxledorForm
{
	private string title;

	private System.Timers.Timer refreshTimer;

	private bool isActive;

	private IContainer components;

	private PropertyGrid propertyGrid;

	/// <summary>
	/// Chains to the title constructor first, so the timer exists before SetSelectedObject enables
	/// it.
	/// </summary>
	public PropertyForm(object selectedObject, string title = null)
		: this(title)
	{
		SetSelectedObject(selectedObject);
	}

	public PropertyForm(string title = null)
	{
		InitializeComponent();
		this.title = title;
		// A blank or whitespace title keeps the caption set in InitializeComponent.
		// SetSelectedObject can later replace it with a control's Name.
		if (!string.IsNullOrWhiteSpace(this.title))
		{
			base.Text = this.title;
		}
		// Starts disabled and ticks every 1000 ms once SetSelectedObject is given a non-null
		// object. System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
		// OnRefreshTimer marshals to the UI thread.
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
			refreshTimer.Enabled = true;
		}
		else
		{
			refreshTimer.Enabled = false;
		}
		propertyGrid.SelectedObject = selectedObject;
	}

	/// <summary>
	/// On a pool thread this method re-enters itself through Invoke using RefreshState; on the UI
	/// thread it refreshes the grid only while this form is not the active window. Errors are
	/// written to the console rather than thrown.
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
		// Unhooking and stopping the timer before disposing it keeps later ticks from refreshing a
		// disposed grid.
		if (disposing && refreshTimer != null)
		{
			refreshTimer.Elapsed -= OnRefreshTimer;
			refreshTimer.Stop();
			refreshTimer.Dispose();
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

	/// <summary>
	/// bufferSize must be at least 2, otherwise an ArgumentException is thrown.
	/// </summary>
	public BufferedByteWriter(IByteWriter inner, int bufferSize)
	{
		if (inner == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(1249674621));
		}
		if (bufferSize < 2)
		{
			throw new ArgumentException(StringLookup.GetString(1249674568), StringLookup.GetString(1249674541));
		}
		this.inner = inner;
		buffer = new byte[bufferSize];
	}

	public void Write(byte[] data)
	{
		// Resets remaining to zero, so any bytes still held in the buffer are dropped and the next
		// Fill calls inner.Write on the buffer again.
		lock (this)
		{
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

	/// <summary>
	/// When the buffer is used up, the whole buffer is passed to inner.Write and its contents are
	/// then handed out from the end backwards. Example with bufferSize 4 and length 6: the first
	/// refill supplies buffer[3], [2], [1] and [0], and the second supplies [3] and [2], leaving
	/// remaining at 2 for the next call.
	/// </summary>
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
				bytes[start + i] = buffer[--remaining];
			}
		}
	}
}

internal static class Ascii85Codec
{
	/// <summary>
	/// Base-85 place values, 85^4 down to 85^0, for the five characters of a group.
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
					// 'z' is accepted only at the start of a group, where tuple is 0, so it
					// produces four zero bytes.
					if (c == 'z' && count == 0)
					{
						WriteGroup(memoryStream, tuple, 0);
					}
					else
					{
						if (c < '!' || c > 'u')
						{
							throw new Exception();
						}
						// Each character from '!' to 'u' is a digit from 0 to 84. Example: "!!!!!"
						// sums to 0 and decodes to four zero bytes.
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
				// A lone trailing character cannot encode a byte, so it is rejected.
				if (count == 1)
				{
					throw new Exception();
				}
				if (count > 1)
				{
					// The missing positions are padded with digit 84 ('u'), and padding 5 - count
					// drops the surplus bytes. Example: three trailing characters give padding 2,
					// so two bytes are written.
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
	/// Bytes are written high to low. Padding 1, 2 or 3 stops after three, two or one bytes
	/// respectively.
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
