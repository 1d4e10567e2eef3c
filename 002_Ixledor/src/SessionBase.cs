using System.Collections.Generic;
using log4net;

using ServiceClientData = Ixledor.ServiceComms.IxledorNOWServiceClient.IxledorNOWClientData;

/// <summary>
/// Base for named sessions. Subclasses provide start and stop; entries are kept by key in
/// sessionsByKey.
/// </summary>
internal abstract class SessionBase
{
	protected Dictionary<object, SessionEntry> sessionsByKey;
	protected string name;
	protected SessionHost host;

	public abstract void Start();
	public abstract void Start(ServiceClientData clientData);
	public abstract void Stop(ServiceClientData clientData);
	public abstract void Stop();
	public abstract void Stop(string reason);

	/// <summary>
	/// Lock object intended for subclasses guarding sessionsByKey.
	/// </summary>
	protected object syncRoot = new object();

	public SessionBase(string name, SessionHost host)
	{
		this.name = name;
		this.host = host;
		sessionsByKey = new Dictionary<object, SessionEntry>();
	}

	/// <summary>
	/// One logger shared by every subclass, since it is keyed on SessionBase itself.
	/// </summary>
	protected static readonly ILog log = LogManager.GetLogger(typeof(SessionBase));

	public void SetName(string name)
	{
		this.name = name;
	}

	public string GetName()
	{
		return name;
	}

	public virtual void OnActivated()
	{
	}

	public virtual void OnDeactivated()
	{
	}

	public void Close()
	{
	}

	protected delegate void Callback();
}
