/*
 * Maps each registered ProductId to a single factory that builds a SecurityDescriptor for one
 * fixed curve. The static constructor fills three Hashtables through Register before any member is
 * used, and Create finds the factory by id and returns its GetCache result. The nested factories
 * come in three shapes: seven with no CreateCache override, nine that build a BinaryField from
 * integers and hex strings, and seven that build a DescriptorBuilder from one decimal and two hex
 * strings. Every curve constant comes from StringTable and is parsed inside CreateCache.
 */
using System.Collections;

sealed class CurveRegistry
{
	/// <summary>
	/// Keyed by ProductId and read by Create; the Hashtable indexer yields null for an id that was
	/// never added.
	/// </summary>
	private static readonly Hashtable factoriesById = new Hashtable();
	/// <summary>
	/// Reverse lookups between StringTable names and ids, filled in step with factoriesById by
	/// Register.
	/// </summary>
	private static readonly Hashtable namesById = new Hashtable();
	private static readonly Hashtable idsByName = new Hashtable();
	/// <summary>
	/// Runs once, before CurveRegistry is first used; reading each nested Instance field here also
	/// creates that factory's one object. Every name and every id passed below must be distinct.
	/// </summary>
	static CurveRegistry()
	{
		Register(StringTable.Get(2140621861), ErrorMessages.MessageGroupJFirst, GfCurveFactoryC.Instance);
		Register(StringTable.Get(2140622036), ErrorMessages.MessageGroupJSecond, GfCurveFactoryE.Instance);
		Register(StringTable.Get(2140622023), ErrorMessages.MessageGroupJThird, GfCurveFactoryD.Instance);
		Register(StringTable.Get(2140622070), ErrorMessages.MessageGroupJFourth, GfCurveFactoryF.Instance);
		Register(StringTable.Get(2140622049), ErrorMessages.MessageGroupJFifth, GfCurveFactoryG.Instance);
		Register(StringTable.Get(2140621968), ErrorMessages.MessageGroupJSixth, GfCurveFactoryA.Instance);
		Register(StringTable.Get(2140621955), ErrorMessages.MessageGroupJSeventh, GfCurveFactoryB.Instance);
		Register(StringTable.Get(2140622002), ErrorMessages.MessageGroupIBaseFirst, EmptyCurveFactory.Instance);
		Register(StringTable.Get(2140621997), ErrorMessages.MessageGroupIBaseSecond, EmptyCurveFactoryB.Instance);
		Register(StringTable.Get(2140622684), ErrorMessages.MessageGroupIBaseThird, EmptyCurveFactoryC.Instance);
		Register(StringTable.Get(2140622671), ErrorMessages.MessageGroupIBaseFourth, EmptyCurveFactoryE.Instance);
		Register(StringTable.Get(2140622718), ErrorMessages.MessageGroupIBaseFifth, Curve191Factory.Instance);
		Register(StringTable.Get(2140622697), ErrorMessages.MessageGroupIBaseSixth, Curve191FactoryB.Instance);
		Register(StringTable.Get(2140622616), ErrorMessages.MessageGroupIBaseSeventh, Curve191FactoryC.Instance);
		Register(StringTable.Get(2140622603), ErrorMessages.MessageGroupIBaseTenth, EmptyCurveFactoryD.Instance);
		Register(StringTable.Get(2140622650), ErrorMessages.MessageGroupIBaseEleventh, Curve239Factory.Instance);
		Register(StringTable.Get(2140622805), ErrorMessages.MessageGroupIBaseTwelfth, Curve239FactoryB.Instance);
		Register(StringTable.Get(2140622788), ErrorMessages.MessageGroupIBaseThirteenth, Curve239FactoryC.Instance);
		Register(StringTable.Get(2140622839), ErrorMessages.MessageGroupIBaseSixteenth, EmptyCurveFactoryF.Instance);
		Register(StringTable.Get(2140622822), ErrorMessages.MessageGroupIBaseSeventeenth, EmptyCurveFactoryG.Instance);
		Register(StringTable.Get(2140622737), ErrorMessages.MessageGroupIBaseEighteenth, Curve359Factory.Instance);
		Register(StringTable.Get(2140622720), ErrorMessages.MessageGroupIBaseNineteenth, Curve368Factory.Instance);
		Register(StringTable.Get(2140622771), ErrorMessages.MessageGroupIBaseTwentieth, Curve431Factory.Instance);
	}
	/// <summary>
	/// Hashtable.Add throws ArgumentException on a repeated key, so a duplicate name or id makes
	/// the static constructor fail, and every later use of CurveRegistry then throws
	/// TypeInitializationException.
	/// </summary>
	private static void Register(string name,ProductId id,CachedFactory factory)
	{
		idsByName.Add(name, id);
		namesById.Add(id, name);
		factoriesById.Add(id, factory);
	}
	/// <summary>
	/// Callers must handle null, which comes back for an id with no registered factory; otherwise
	/// the result is whatever the factory's GetCache returns.
	/// </summary>
	public static SecurityDescriptor Create(ProductId id)
	{
		CachedFactory factory = (CachedFactory)factoriesById[id];
		if(factory != null)
		{
			return factory.GetCache();
		}
		return null;
	}
	/// <summary>
	/// Like the other EmptyCurveFactory types, adds nothing to CachedFactory: a private
	/// constructor, its single Instance and no CreateCache override.
	/// </summary>
	sealed internal class EmptyCurveFactory:CachedFactory
	{
		private EmptyCurveFactory()
		{
		}
		internal static CachedFactory Instance = new EmptyCurveFactory();
	}
	/// <summary>
	/// The only BinaryField factory that passes three small integers (1, 2, 85) after the first
	/// one; the others pass a single integer after 359, 191, 431 or 239.
	/// </summary>
	sealed internal class Curve368Factory:CachedFactory
	{
		private Curve368Factory()
		{
		}
		internal static CachedFactory Instance = new Curve368Factory();
		protected override SecurityDescriptor CreateCache()
		{
			// One order object and one cofactor object go to both the BinaryField and the
			// SecurityDescriptor, so the two see identical values.
			BigNumber order = new BigNumber(StringTable.Get(2140623848), 16);
			BigNumber cofactor = BigNumber.ValueOf(65392L);
			BinaryField curve = new BinaryField(368, 1, 2, 85, new BigNumber(StringTable.Get(2140623435), 16), new BigNumber(StringTable.Get(2140623574), 16), order, cofactor);
			// DecodePoint runs on the curve just built, so the hex string must be a point encoding
			// that this curve accepts; the last argument is null, with no byte array.
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140623549))), order, cofactor, null);
		}
	}
	/// <summary>
	/// Same pattern as Curve368Factory with 359, one extra integer 68 and cofactor 76, and a null
	/// last argument.
	/// </summary>
	sealed internal class Curve359Factory:CachedFactory
	{
		private Curve359Factory()
		{
		}
		internal static CachedFactory Instance = new Curve359Factory();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140625685), 16);
			BigNumber cofactor = BigNumber.ValueOf(76L);
			BinaryField curve = new BinaryField(359, 68, new BigNumber(StringTable.Get(2140625886), 16), new BigNumber(StringTable.Get(2140625849), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140625432))), order, cofactor, null);
		}
	}
	/// <summary>
	/// DescriptorBuilder factory: the first constructor string is parsed with no radix and the
	/// other two as hex, and the descriptor receives BigNumber.One where BinaryField factories pass
	/// their cofactor, plus a decoded byte array as its last argument. GfCurveFactoryF and
	/// GfCurveFactoryG reuse this factory's first two strings and differ from it in the third.
	/// </summary>
	sealed internal class GfCurveFactoryA:CachedFactory
	{
		private GfCurveFactoryA()
		{
		}
		internal static CachedFactory Instance = new GfCurveFactoryA();
		protected override SecurityDescriptor CreateCache()
		{
			DescriptorBuilder curve = new DescriptorBuilder(new BigNumber(StringTable.Get(2140619035)), new BigNumber(StringTable.Get(2140619208), 16), new BigNumber(StringTable.Get(2140619649), 16));
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140619330))), new BigNumber(StringTable.Get(2140619273), 16), BigNumber.One, HexConverter.Decode(StringTable.Get(2140619466)));
		}
	}
	/// <summary>
	/// Another factory with no CreateCache override.
	/// </summary>
	sealed internal class EmptyCurveFactoryB:CachedFactory
	{
		private EmptyCurveFactoryB()
		{
		}
		internal static CachedFactory Instance = new EmptyCurveFactoryB();
	}
	/// <summary>
	/// Cofactor 2, and the only BinaryField factory whose SecurityDescriptor gets a decoded byte
	/// array instead of null as its last argument.
	/// </summary>
	sealed internal class Curve191Factory:CachedFactory
	{
		private Curve191Factory()
		{
		}
		internal static CachedFactory Instance = new Curve191Factory();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140626200), 16);
			BigNumber cofactor = BigNumber.ValueOf(2L);
			BinaryField curve = new BinaryField(191, 9, new BigNumber(StringTable.Get(2140626385), 16), new BigNumber(StringTable.Get(2140626414), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140626343))), order, cofactor, HexConverter.Decode(StringTable.Get(2140626046)));
		}
	}
	/// <summary>
	/// Uses 431 with extra integer 120 and cofactor 10080; the descriptor's last argument is null.
	/// </summary>
	sealed internal class Curve431Factory:CachedFactory
	{
		private Curve431Factory()
		{
		}
		internal static CachedFactory Instance = new Curve431Factory();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140625637), 16);
			BigNumber cofactor = BigNumber.ValueOf(10080L);
			BinaryField curve = new BinaryField(431, 120, new BigNumber(StringTable.Get(2140625580), 16), new BigNumber(StringTable.Get(2140620089), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140620170))), order, cofactor, null);
		}
	}
	/// <summary>
	/// Shares none of its constructor strings with the other DescriptorBuilder factories.
	/// </summary>
	sealed internal class GfCurveFactoryB:CachedFactory
	{
		private GfCurveFactoryB()
		{
		}
		internal static CachedFactory Instance = new GfCurveFactoryB();
		protected override SecurityDescriptor CreateCache()
		{
			DescriptorBuilder curve = new DescriptorBuilder(new BigNumber(StringTable.Get(2140619419)), new BigNumber(StringTable.Get(2140622198), 16), new BigNumber(StringTable.Get(2140622143), 16));
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140622308))), new BigNumber(StringTable.Get(2140622255), 16), BigNumber.One, HexConverter.Decode(StringTable.Get(2140621844)));
		}
	}
	sealed internal class EmptyCurveFactoryC:CachedFactory
	{
		private EmptyCurveFactoryC()
		{
		}
		internal static CachedFactory Instance = new EmptyCurveFactoryC();
	}
	/// <summary>
	/// Same 191 and 9 as Curve191Factory but its own constants, cofactor 4 and a null last
	/// argument.
	/// </summary>
	sealed internal class Curve191FactoryB:CachedFactory
	{
		private Curve191FactoryB()
		{
		}
		internal static CachedFactory Instance = new Curve191FactoryB();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140625935), 16);
			BigNumber cofactor = BigNumber.ValueOf(4L);
			BinaryField curve = new BinaryField(191, 9, new BigNumber(StringTable.Get(2140626116), 16), new BigNumber(StringTable.Get(2140626077), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140626090))), order, cofactor, null);
		}
	}
	/// <summary>
	/// GfCurveFactoryC, GfCurveFactoryD and GfCurveFactoryE share their first two constructor
	/// strings and differ in the third string, the point, the order and the byte array.
	/// </summary>
	sealed internal class GfCurveFactoryC:CachedFactory
	{
		private GfCurveFactoryC()
		{
		}
		internal static CachedFactory Instance = new GfCurveFactoryC();
		protected override SecurityDescriptor CreateCache()
		{
			DescriptorBuilder curve = new DescriptorBuilder(new BigNumber(StringTable.Get(2140619777)), new BigNumber(StringTable.Get(2140619968), 16), new BigNumber(StringTable.Get(2140619929), 16));
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140620630))), new BigNumber(StringTable.Get(2140620649), 16), BigNumber.One, HexConverter.Decode(StringTable.Get(2140620582)));
		}
	}
	sealed internal class EmptyCurveFactoryD:CachedFactory
	{
		private EmptyCurveFactoryD()
		{
		}
		internal static CachedFactory Instance = new EmptyCurveFactoryD();
	}
	/// <summary>
	/// Curve239Factory, Curve239FactoryB and Curve239FactoryC all pass 239 with 36 and differ in
	/// their constants and in cofactor: 4, 6 and 10.
	/// </summary>
	sealed internal class Curve239Factory:CachedFactory
	{
		private Curve239Factory()
		{
		}
		internal static CachedFactory Instance = new Curve239Factory();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140626499), 16);
			BigNumber cofactor = BigNumber.ValueOf(4L);
			BinaryField curve = new BinaryField(239, 36, new BigNumber(StringTable.Get(2140626444), 16), new BigNumber(StringTable.Get(2140626633), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140626570))), order, cofactor, null);
		}
	}
	sealed internal class GfCurveFactoryD:CachedFactory
	{
		private GfCurveFactoryD()
		{
		}
		internal static CachedFactory Instance = new GfCurveFactoryD();
		protected override SecurityDescriptor CreateCache()
		{
			DescriptorBuilder curve = new DescriptorBuilder(new BigNumber(StringTable.Get(2140619777)), new BigNumber(StringTable.Get(2140619968), 16), new BigNumber(StringTable.Get(2140620333), 16));
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140620538))), new BigNumber(StringTable.Get(2140620477), 16), BigNumber.One, HexConverter.Decode(StringTable.Get(2140619082)));
		}
	}
	sealed internal class EmptyCurveFactoryE:CachedFactory
	{
		private EmptyCurveFactoryE()
		{
		}
		internal static CachedFactory Instance = new EmptyCurveFactoryE();
	}
	/// <summary>
	/// Third factory using 191 with 9; cofactor 6 and a null last argument.
	/// </summary>
	sealed internal class Curve191FactoryC:CachedFactory
	{
		private Curve191FactoryC()
		{
		}
		internal static CachedFactory Instance = new Curve191FactoryC();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140626797), 16);
			BigNumber cofactor = BigNumber.ValueOf(6L);
			BinaryField curve = new BinaryField(191, 9, new BigNumber(StringTable.Get(2140626746), 16), new BigNumber(StringTable.Get(2140626931), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140626824))), order, cofactor, null);
		}
	}
	sealed internal class GfCurveFactoryE:CachedFactory
	{
		private GfCurveFactoryE()
		{
		}
		internal static CachedFactory Instance = new GfCurveFactoryE();
		protected override SecurityDescriptor CreateCache()
		{
			DescriptorBuilder curve = new DescriptorBuilder(new BigNumber(StringTable.Get(2140619777)), new BigNumber(StringTable.Get(2140619968), 16), new BigNumber(StringTable.Get(2140620791), 16));
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140620684))), new BigNumber(StringTable.Get(2140620359), 16), BigNumber.One, HexConverter.Decode(StringTable.Get(2140620316)));
		}
	}
	sealed internal class EmptyCurveFactoryF:CachedFactory
	{
		private EmptyCurveFactoryF()
		{
		}
		internal static CachedFactory Instance = new EmptyCurveFactoryF();
	}
	sealed internal class Curve239FactoryB:CachedFactory
	{
		private Curve239FactoryB()
		{
		}
		internal static CachedFactory Instance = new Curve239FactoryB();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140625265), 16);
			BigNumber cofactor = BigNumber.ValueOf(6L);
			BinaryField curve = new BinaryField(239, 36, new BigNumber(StringTable.Get(2140625202), 16), new BigNumber(StringTable.Get(2140625407), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140625336))), order, cofactor, null);
		}
	}
	sealed internal class GfCurveFactoryF:CachedFactory
	{
		private GfCurveFactoryF()
		{
		}
		internal static CachedFactory Instance = new GfCurveFactoryF();
		protected override SecurityDescriptor CreateCache()
		{
			DescriptorBuilder curve = new DescriptorBuilder(new BigNumber(StringTable.Get(2140619035)), new BigNumber(StringTable.Get(2140619208), 16), new BigNumber(StringTable.Get(2140619189), 16));
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140618870))), new BigNumber(StringTable.Get(2140618813), 16), BigNumber.One, HexConverter.Decode(StringTable.Get(2140619006)));
		}
	}
	sealed internal class EmptyCurveFactoryG:CachedFactory
	{
		private EmptyCurveFactoryG()
		{
		}
		internal static CachedFactory Instance = new EmptyCurveFactoryG();
	}
	sealed internal class Curve239FactoryC:CachedFactory
	{
		private Curve239FactoryC()
		{
		}
		internal static CachedFactory Instance = new Curve239FactoryC();
		protected override SecurityDescriptor CreateCache()
		{
			BigNumber order = new BigNumber(StringTable.Get(2140624999), 16);
			BigNumber cofactor = BigNumber.ValueOf(10L);
			BinaryField curve = new BinaryField(239, 36, new BigNumber(StringTable.Get(2140624928), 16), new BigNumber(StringTable.Get(2140625133), 16), order, cofactor);
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140625070))), order, cofactor, null);
		}
	}
	sealed internal class GfCurveFactoryG:CachedFactory
	{
		private GfCurveFactoryG()
		{
		}
		internal static CachedFactory Instance = new GfCurveFactoryG();
		protected override SecurityDescriptor CreateCache()
		{
			DescriptorBuilder curve = new DescriptorBuilder(new BigNumber(StringTable.Get(2140619035)), new BigNumber(StringTable.Get(2140619208), 16), new BigNumber(StringTable.Get(2140618895), 16));
			return new SecurityDescriptor(curve, curve.DecodePoint(HexConverter.Decode(StringTable.Get(2140619592))), new BigNumber(StringTable.Get(2140619575), 16), BigNumber.One, HexConverter.Decode(StringTable.Get(2140619760)));
		}
	}
}
