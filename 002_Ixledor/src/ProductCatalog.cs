using System.Collections;

/// <summary>
/// Maps product ids to curve parameter factories. Register is private and only the static
/// constructor calls it, so the three tables never change after type initialization.
/// </summary>
internal sealed class ProductCatalog
{
	private static readonly Hashtable factoriesById;
	private static readonly Hashtable namesById;
	private static readonly Hashtable idsByName;

	/// <summary>
	/// Hashtable.Add throws on a repeated key, so a duplicate name or id here makes this
	/// constructor fail. Every later use of ProductCatalog then throws TypeInitializationException.
	/// </summary>
	static ProductCatalog()
	{
		factoriesById = new Hashtable();
		namesById = new Hashtable();
		idsByName = new Hashtable();

		// Reading each Instance field runs that nested class's static initializer before the
		// factory is stored.
		Register(StringDecryptor.Decrypt(-671030376), ProductIds.Enterprise, EnterpriseFactory.Instance);
		Register(StringDecryptor.Decrypt(-671030385), ProductIds.Premium, PremiumFactory.Instance);
		Register(StringDecryptor.Decrypt(-671030274), ProductIds.Professional, ProfessionalFactory.Instance);
		Register(StringDecryptor.Decrypt(-671030291), ProductIds.Server, ServerFactory.Instance);
		Register(StringDecryptor.Decrypt(-671030308), ProductIds.Business, BusinessFactory.Instance);
		Register(StringDecryptor.Decrypt(-671030333), ProductIds.Standard, StandardFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031246), ProductIds.Classic, ClassicFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031263), ProductIds.Placeholder, PlaceholderFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031280), ProductIds.Null, NullFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031289), ProductIds.Default, DefaultFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031178), ProductIds.Custom, CustomFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031195), ProductIds.License, LicenseFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031212), ProductIds.Support, SupportFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031109), ProductIds.Basic, BasicFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031126), ProductIds.Empty, EmptyFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031143), ProductIds.Extended, ExtendedFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031160), ProductIds.Maintenance, MaintenanceFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031041), ProductIds.Subscription, SubscriptionFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031058), ProductIds.Offline, OfflineFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031075), ProductIds.Host, HostFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031092), ProductIds.Trial, TrialFactory.Instance);
		Register(StringDecryptor.Decrypt(-671030989), ProductIds.Profile, ProfileFactory.Instance);
		Register(StringDecryptor.Decrypt(-671031006), ProductIds.Renewal, RenewalFactory.Instance);
	}

	public ProductCatalog()
	{
	}

	/// <summary>
	/// Each name maps to exactly one id and each id to exactly one name, because Add rejects
	/// duplicates in both directions. Keep the three Adds together so the tables stay in step.
	/// </summary>
	private static void Register(string name, ProductId id, ParametersFactory factory)
	{
		idsByName.Add(name, id);
		namesById.Add(id, name);
		factoriesById.Add(id, factory);
	}

	/// <summary>
	/// An unregistered id returns null, because the Hashtable indexer returns null for a missing
	/// key. For a registered id, the result is whatever that factory's Create returns.
	/// </summary>
	public static DomainParameters Lookup(ProductId id)
	{
		ParametersFactory factory = (ParametersFactory)factoriesById[id];
		if (factory != null)
		{
			return factory.Create();
		}
		return null;
	}

	/// <summary>
	/// Does not override CreateParameters, so its behaviour comes entirely from ParametersFactory.
	/// The same is true of Null, Default, Empty, Custom, Offline and Host.
	/// </summary>
	internal sealed class PlaceholderFactory : ParametersFactory
	{
		private PlaceholderFactory()
		{
		}

		/// <summary>
		/// The constructor is private, so this is the only instance of the type. Every factory
		/// below follows the same pattern.
		/// </summary>
		internal static ParametersFactory Instance = new PlaceholderFactory();
	}

	internal sealed class ProfileFactory : ParametersFactory
	{
		private ProfileFactory()
		{
		}

		internal static ParametersFactory Instance = new ProfileFactory();

		/// <summary>
		/// This is the only binary factory that uses the BinaryCurve constructor with four small
		/// integers; all the others pass two. The cofactor is 65392.
		/// </summary>
		protected override DomainParameters CreateParameters()
		{
			// The same order and cofactor objects go to both the curve and DomainParameters, so
			// the two always agree.
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671025973), 16);
			BigNumber cofactor = BigNumber.ValueOf(65392L);
			BinaryCurve curve = new BinaryCurve(368, 1, 2, 85, new BigNumber(StringDecryptor.Decrypt(-671025814), 16), new BigNumber(StringDecryptor.Decrypt(-671025779), 16), order, cofactor);
			// The base point is hex, decoded to bytes and then to a point on this curve, so it
			// must lie on this curve. Binary factories pass null as the last argument, except
			// LicenseFactory.
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671026656))), order, cofactor, null);
		}
	}

	internal sealed class TrialFactory : ParametersFactory
	{
		private TrialFactory()
		{
		}

		internal static ParametersFactory Instance = new TrialFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671028152), 16);
			BigNumber cofactor = BigNumber.ValueOf(76L);
			// Uses the two-integer form (359, 68) with cofactor 76. Order and cofactor are shared
			// with DomainParameters, as in every binary factory.
			BinaryCurve curve = new BinaryCurve(359, 68, new BigNumber(StringDecryptor.Decrypt(-671028091), 16), new BigNumber(StringDecryptor.Decrypt(-671027932), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671027781))), order, cofactor, null);
		}
	}

	internal sealed class StandardFactory : ParametersFactory
	{
		private StandardFactory()
		{
		}

		internal static ParametersFactory Instance = new StandardFactory();

		/// <summary>
		/// Shares its first two curve values (the same string ids) with ServerFactory and
		/// BusinessFactory. Only the third curve value, the point, the order and the last argument
		/// differ.
		/// </summary>
		protected override DomainParameters CreateParameters()
		{
			// The first value is parsed with the default radix, while every other value here is
			// parsed with radix 16, so its text must use the other form.
			PrimeCurve curve = new PrimeCurve(new BigNumber(StringDecryptor.Decrypt(-671029574)), new BigNumber(StringDecryptor.Decrypt(-671029525), 16), new BigNumber(StringDecryptor.Decrypt(-671029956), 16));
			// Prime factories use BigNumber.One as the cofactor. Their order is passed only to
			// DomainParameters, never to PrimeCurve.
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671029903))), new BigNumber(StringDecryptor.Decrypt(-671029836), 16), BigNumber.One, HexUtil.Decode(StringDecryptor.Decrypt(-671029783)));
		}
	}

	internal sealed class NullFactory : ParametersFactory
	{
		private NullFactory()
		{
		}

		internal static ParametersFactory Instance = new NullFactory();
	}

	internal sealed class LicenseFactory : ParametersFactory
	{
		private LicenseFactory()
		{
		}

		internal static ParametersFactory Instance = new LicenseFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671026501), 16);
			BigNumber cofactor = BigNumber.ValueOf(2L);
			// License, Support and Basic all use (191, 9) but differ in coefficients, order and
			// cofactor (2, 4 and 6). Only this one passes a non-null last argument.
			BinaryCurve curve = new BinaryCurve(191, 9, new BigNumber(StringDecryptor.Decrypt(-671026548), 16), new BigNumber(StringDecryptor.Decrypt(-671026475), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671026402))), order, cofactor, HexUtil.Decode(StringDecryptor.Decrypt(-671026331)));
		}
	}

	internal sealed class RenewalFactory : ParametersFactory
	{
		private RenewalFactory()
		{
		}

		internal static ParametersFactory Instance = new RenewalFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671027752), 16);
			BigNumber cofactor = BigNumber.ValueOf(10080L);
			// Uses (431, 120) with cofactor 10080, the largest field size among these factories.
			BinaryCurve curve = new BinaryCurve(431, 120, new BigNumber(StringDecryptor.Decrypt(-671028713), 16), new BigNumber(StringDecryptor.Decrypt(-671028572), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671028439))), order, cofactor, null);
		}
	}

	internal sealed class ClassicFactory : ParametersFactory
	{
		private ClassicFactory()
		{
		}

		internal static ParametersFactory Instance = new ClassicFactory();

		protected override DomainParameters CreateParameters()
		{
			// A prime curve whose first two values differ from both shared groups; it matches no
			// other factory.
			PrimeCurve curve = new PrimeCurve(new BigNumber(StringDecryptor.Decrypt(-671030726)), new BigNumber(StringDecryptor.Decrypt(-671030675), 16), new BigNumber(StringDecryptor.Decrypt(-671030618), 16));
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671030561))), new BigNumber(StringDecryptor.Decrypt(-671030506), 16), BigNumber.One, HexUtil.Decode(StringDecryptor.Decrypt(-671030449)));
		}
	}

	internal sealed class DefaultFactory : ParametersFactory
	{
		private DefaultFactory()
		{
		}

		internal static ParametersFactory Instance = new DefaultFactory();
	}

	internal sealed class SupportFactory : ParametersFactory
	{
		private SupportFactory()
		{
		}

		internal static ParametersFactory Instance = new SupportFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671026250), 16);
			BigNumber cofactor = BigNumber.ValueOf(4L);
			BinaryCurve curve = new BinaryCurve(191, 9, new BigNumber(StringDecryptor.Decrypt(-671026177), 16), new BigNumber(StringDecryptor.Decrypt(-671026240), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671027191))), order, cofactor, null);
		}
	}

	internal sealed class EnterpriseFactory : ParametersFactory
	{
		private EnterpriseFactory()
		{
		}

		internal static ParametersFactory Instance = new EnterpriseFactory();

		protected override DomainParameters CreateParameters()
		{
			// Shares its first two curve values with ProfessionalFactory and PremiumFactory.
			// Changing either string id splits the three apart.
			PrimeCurve curve = new PrimeCurve(new BigNumber(StringDecryptor.Decrypt(-671028292)), new BigNumber(StringDecryptor.Decrypt(-671028237), 16), new BigNumber(StringDecryptor.Decrypt(-671028284), 16));
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671029235))), new BigNumber(StringDecryptor.Decrypt(-671029164), 16), BigNumber.One, HexUtil.Decode(StringDecryptor.Decrypt(-671029091)));
		}
	}

	internal sealed class EmptyFactory : ParametersFactory
	{
		private EmptyFactory()
		{
		}

		internal static ParametersFactory Instance = new EmptyFactory();
	}

	internal sealed class ExtendedFactory : ParametersFactory
	{
		private ExtendedFactory()
		{
		}

		internal static ParametersFactory Instance = new ExtendedFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671026830), 16);
			BigNumber cofactor = BigNumber.ValueOf(4L);
			// Extended, Maintenance and Subscription all use (239, 36), with cofactors 4, 6 and 10
			// respectively.
			BinaryCurve curve = new BinaryCurve(239, 36, new BigNumber(StringDecryptor.Decrypt(-671026761), 16), new BigNumber(StringDecryptor.Decrypt(-671026700), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671027671))), order, cofactor, null);
		}
	}

	internal sealed class ProfessionalFactory : ParametersFactory
	{
		private ProfessionalFactory()
		{
		}

		internal static ParametersFactory Instance = new ProfessionalFactory();

		protected override DomainParameters CreateParameters()
		{
			PrimeCurve curve = new PrimeCurve(new BigNumber(StringDecryptor.Decrypt(-671028292)), new BigNumber(StringDecryptor.Decrypt(-671028237), 16), new BigNumber(StringDecryptor.Decrypt(-671028848), 16));
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671028775))), new BigNumber(StringDecryptor.Decrypt(-671029728), 16), BigNumber.One, HexUtil.Decode(StringDecryptor.Decrypt(-671029655)));
		}
	}

	internal sealed class CustomFactory : ParametersFactory
	{
		private CustomFactory()
		{
		}

		internal static ParametersFactory Instance = new CustomFactory();
	}

	internal sealed class BasicFactory : ParametersFactory
	{
		private BasicFactory()
		{
		}

		internal static ParametersFactory Instance = new BasicFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671027120), 16);
			BigNumber cofactor = BigNumber.ValueOf(6L);
			BinaryCurve curve = new BinaryCurve(191, 9, new BigNumber(StringDecryptor.Decrypt(-671027047), 16), new BigNumber(StringDecryptor.Decrypt(-671026974), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671026901))), order, cofactor, null);
		}
	}

	internal sealed class PremiumFactory : ParametersFactory
	{
		private PremiumFactory()
		{
		}

		internal static ParametersFactory Instance = new PremiumFactory();

		protected override DomainParameters CreateParameters()
		{
			PrimeCurve curve = new PrimeCurve(new BigNumber(StringDecryptor.Decrypt(-671028292)), new BigNumber(StringDecryptor.Decrypt(-671028237), 16), new BigNumber(StringDecryptor.Decrypt(-671029010), 16));
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671028937))), new BigNumber(StringDecryptor.Decrypt(-671028866), 16), BigNumber.One, HexUtil.Decode(StringDecryptor.Decrypt(-671028921)));
		}
	}

	internal sealed class OfflineFactory : ParametersFactory
	{
		private OfflineFactory()
		{
		}

		internal static ParametersFactory Instance = new OfflineFactory();
	}

	internal sealed class MaintenanceFactory : ParametersFactory
	{
		private MaintenanceFactory()
		{
		}

		internal static ParametersFactory Instance = new MaintenanceFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671027604), 16);
			BigNumber cofactor = BigNumber.ValueOf(6L);
			BinaryCurve curve = new BinaryCurve(239, 36, new BigNumber(StringDecryptor.Decrypt(-671027551), 16), new BigNumber(StringDecryptor.Decrypt(-671027482), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671027429))), order, cofactor, null);
		}
	}

	internal sealed class ServerFactory : ParametersFactory
	{
		private ServerFactory()
		{
		}

		internal static ParametersFactory Instance = new ServerFactory();

		protected override DomainParameters CreateParameters()
		{
			PrimeCurve curve = new PrimeCurve(new BigNumber(StringDecryptor.Decrypt(-671029574)), new BigNumber(StringDecryptor.Decrypt(-671029525), 16), new BigNumber(StringDecryptor.Decrypt(-671029464), 16));
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671029395))), new BigNumber(StringDecryptor.Decrypt(-671029344), 16), BigNumber.One, HexUtil.Decode(StringDecryptor.Decrypt(-671029275)));
		}
	}

	internal sealed class HostFactory : ParametersFactory
	{
		private HostFactory()
		{
		}

		internal static ParametersFactory Instance = new HostFactory();
	}

	internal sealed class SubscriptionFactory : ParametersFactory
	{
		private SubscriptionFactory()
		{
		}

		internal static ParametersFactory Instance = new SubscriptionFactory();

		protected override DomainParameters CreateParameters()
		{
			BigNumber order = new BigNumber(StringDecryptor.Decrypt(-671027362), 16);
			BigNumber cofactor = BigNumber.ValueOf(10L);
			BinaryCurve curve = new BinaryCurve(239, 36, new BigNumber(StringDecryptor.Decrypt(-671027309), 16), new BigNumber(StringDecryptor.Decrypt(-671027248), 16), order, cofactor);
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671028203))), order, cofactor, null);
		}
	}

	internal sealed class BusinessFactory : ParametersFactory
	{
		private BusinessFactory()
		{
		}

		internal static ParametersFactory Instance = new BusinessFactory();

		protected override DomainParameters CreateParameters()
		{
			PrimeCurve curve = new PrimeCurve(new BigNumber(StringDecryptor.Decrypt(-671029574)), new BigNumber(StringDecryptor.Decrypt(-671029525), 16), new BigNumber(StringDecryptor.Decrypt(-671030218), 16));
			return new DomainParameters(curve, curve.DecodePoint(HexUtil.Decode(StringDecryptor.Decrypt(-671030165))), new BigNumber(StringDecryptor.Decrypt(-671030098), 16), BigNumber.One, HexUtil.Decode(StringDecryptor.Decrypt(-671030045)));
		}
	}
}
