/// <summary>
/// Defines 58 SuiteKey constants built once, on first use of the class, from strings returned by
/// StringDecoder.als. Some keys come straight from one decoded string; the rest join an earlier key
/// with a decoded suffix, so each family shares a prefix key. The same suffix arguments recur
/// across families in the same order, so keys in different families line up position by position. A
/// child is built from its parent's text, so the parent must be assigned first.
/// </summary>
internal static class StringKeys
{
	/// <summary>
	/// Readonly, so the static constructor is the only place these are set, and all callers share
	/// the same instances.
	/// </summary>
	public static readonly SuiteKey KeyYm;

	public static readonly SuiteKey KeyYn;

	public static readonly SuiteKey KeyYo;

	public static readonly SuiteKey KeyYp;

	public static readonly SuiteKey KeyYq;

	public static readonly SuiteKey KeyYr;

	public static readonly SuiteKey KeyYs;

	public static readonly SuiteKey KeyYt;

	public static readonly SuiteKey KeyYu;

	public static readonly SuiteKey KeyYv;

	public static readonly SuiteKey KeyYw;

	public static readonly SuiteKey KeyYx;

	public static readonly SuiteKey KeyYy;

	public static readonly SuiteKey KeyYz;

	public static readonly SuiteKey KeyZa;

	public static readonly SuiteKey KeyZb;

	public static readonly SuiteKey KeyZc;

	public static readonly SuiteKey KeyZd;

	public static readonly SuiteKey KeyZe;

	public static readonly SuiteKey KeyZf;

	public static readonly SuiteKey KeyZg;

	public static readonly SuiteKey KeyZh;

	public static readonly SuiteKey KeyZi;

	public static readonly SuiteKey KeyZj;

	public static readonly SuiteKey KeyZk;

	public static readonly SuiteKey KeyZl;

	public static readonly SuiteKey KeyZm;

	public static readonly SuiteKey KeyZn;

	public static readonly SuiteKey KeyZo;

	public static readonly SuiteKey KeyZp;

	public static readonly SuiteKey KeyZq;

	public static readonly SuiteKey KeyZr;

	public static readonly SuiteKey KeyZs;

	public static readonly SuiteKey KeyZt;

	public static readonly SuiteKey KeyZu;

	public static readonly SuiteKey KeyZv;

	public static readonly SuiteKey KeyZw;

	public static readonly SuiteKey KeyZx;

	public static readonly SuiteKey KeyZy;

	public static readonly SuiteKey KeyZz;

	public static readonly SuiteKey KeyAaa;

	public static readonly SuiteKey KeyAab;

	public static readonly SuiteKey KeyAac;

	public static readonly SuiteKey KeyAad;

	public static readonly SuiteKey KeyAae;

	public static readonly SuiteKey KeyAaf;

	public static readonly SuiteKey KeyAag;

	public static readonly SuiteKey KeyAah;

	public static readonly SuiteKey KeyAai;

	public static readonly SuiteKey KeyAaj;

	public static readonly SuiteKey KeyAak;

	public static readonly SuiteKey KeyAal;

	public static readonly SuiteKey KeyAam;

	public static readonly SuiteKey KeyAan;

	public static readonly SuiteKey KeyAao;

	public static readonly SuiteKey KeyAap;

	public static readonly SuiteKey KeyAaq;

	public static readonly SuiteKey KeyAar;

	/// <summary>
	/// Statements run top to bottom, and string.Concat(object, object) treats a null argument as
	/// empty, so moving a child above its parent would silently drop the prefix instead of failing.
	/// </summary>
	static StringKeys()
	{
		// The first eight keys each come from a single decoded string with no prefix.
		KeyYm = new SuiteKey(StringDecoder.als(1035194224));
		KeyYn = new SuiteKey(StringDecoder.als(1035194200));
		KeyYo = new SuiteKey(StringDecoder.als(1035194272));
		KeyYp = new SuiteKey(StringDecoder.als(1035194252));
		KeyYq = new SuiteKey(StringDecoder.als(1035194344));
		KeyYr = new SuiteKey(StringDecoder.als(1035194356));
		KeyYs = new SuiteKey(StringDecoder.als(1035194332));
		KeyYt = new SuiteKey(StringDecoder.als(1035190308));
		// Four keys under KeyYt: Concat takes KeyYt's ToString result as the prefix and appends
		// the decoded suffix; these four suffix arguments also open the later families.
		KeyYu = new SuiteKey(string.Concat((object)KeyYt, (object)StringDecoder.als(1035190284)));
		KeyYv = new SuiteKey(string.Concat((object)KeyYt, (object)StringDecoder.als(1035190279)));
		KeyYw = new SuiteKey(string.Concat((object)KeyYt, (object)StringDecoder.als(1035190302)));
		KeyYx = new SuiteKey(string.Concat((object)KeyYt, (object)StringDecoder.als(1035190377)));
		// KeyYy is a root with two children: KeyYz, built next as a sub-prefix, and KeyZu further
		// down.
		KeyYy = new SuiteKey(StringDecoder.als(1035190368));
		KeyYz = new SuiteKey(string.Concat((object)KeyYy, (object)StringDecoder.als(1035190390)));
		// Twenty keys under KeyYz, KeyZa through KeyZt, each with a different suffix argument; the
		// first four repeat those used under KeyYt.
		KeyZa = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190284)));
		KeyZb = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190279)));
		KeyZc = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190302)));
		KeyZd = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190377)));
		KeyZe = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190337)));
		KeyZf = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190360)));
		KeyZg = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190355)));
		KeyZh = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190442)));
		KeyZi = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190437)));
		KeyZj = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190460)));
		KeyZk = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190454)));
		KeyZl = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190400)));
		KeyZm = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190426)));
		KeyZn = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190420)));
		KeyZo = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190510)));
		KeyZp = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190520)));
		KeyZq = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190514)));
		KeyZr = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190476)));
		KeyZs = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190470)));
		KeyZt = new SuiteKey(string.Concat((object)KeyYz, (object)StringDecoder.als(1035190480)));
		// KeyZu joins KeyYy with the same suffix argument KeyYu uses under KeyYt, and becomes the
		// prefix for the next seven keys.
		KeyZu = new SuiteKey(string.Concat((object)KeyYy, (object)StringDecoder.als(1035190284)));
		// KeyZv through KeyAab reuse, in order, the first seven suffix arguments of the KeyYz
		// family, so KeyZv and KeyZa differ only in prefix.
		KeyZv = new SuiteKey(string.Concat((object)KeyZu, (object)StringDecoder.als(1035190284)));
		KeyZw = new SuiteKey(string.Concat((object)KeyZu, (object)StringDecoder.als(1035190279)));
		KeyZx = new SuiteKey(string.Concat((object)KeyZu, (object)StringDecoder.als(1035190302)));
		KeyZy = new SuiteKey(string.Concat((object)KeyZu, (object)StringDecoder.als(1035190377)));
		KeyZz = new SuiteKey(string.Concat((object)KeyZu, (object)StringDecoder.als(1035190337)));
		KeyAaa = new SuiteKey(string.Concat((object)KeyZu, (object)StringDecoder.als(1035190360)));
		KeyAab = new SuiteKey(string.Concat((object)KeyZu, (object)StringDecoder.als(1035190355)));
		// Three standalone keys that no other key here builds on.
		KeyAac = new SuiteKey(StringDecoder.als(1035190570));
		KeyAad = new SuiteKey(StringDecoder.als(1035190578));
		KeyAae = new SuiteKey(StringDecoder.als(1035190554));
		KeyAaf = new SuiteKey(StringDecoder.als(1035190626));
		// KeyAag through KeyAai join KeyAaf with the second and third shared suffixes plus the one
		// KeyZp uses.
		KeyAag = new SuiteKey(string.Concat((object)KeyAaf, (object)StringDecoder.als(1035190279)));
		KeyAah = new SuiteKey(string.Concat((object)KeyAaf, (object)StringDecoder.als(1035190302)));
		KeyAai = new SuiteKey(string.Concat((object)KeyAaf, (object)StringDecoder.als(1035190520)));
		// KeyAaj is the last root; its eight children reuse the first eight suffix arguments of
		// the KeyYz family in order, so KeyAar shares KeyZh's suffix.
		KeyAaj = new SuiteKey(StringDecoder.als(1035190604));
		KeyAak = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190284)));
		KeyAal = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190279)));
		KeyAam = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190302)));
		KeyAan = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190377)));
		KeyAao = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190337)));
		KeyAap = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190360)));
		KeyAaq = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190355)));
		KeyAar = new SuiteKey(string.Concat((object)KeyAaj, (object)StringDecoder.als(1035190442)));
	}
}
