using System;
using System.Collections;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class ListFormatter
{
    /// <summary>列出陣列或列舉的元素。</summary>
    public static string FormatList(IEnumerable a)
    {
        // Output is the opening text, then the elements joined by the separator, then ']'. An
        // empty sequence yields just the opening text and ']'. A null element throws on ToString.
        var stringBuilder = new StringBuilder(StringResolver.GetString(241985200));

        // iterate over the enumerator and gets all the elements
        IEnumerator ienum = a.GetEnumerator();
        if (ienum.MoveNext())
        {
            stringBuilder.Append(ienum.Current.ToString());
            while (ienum.MoveNext())
            {
                stringBuilder.Append(StringResolver.GetString(241971307));
                stringBuilder.Append(ienum.Current.ToString());
            }
        }

        stringBuilder.Append(']');
        return stringBuilder.ToString();
    }
}

/// <summary>
/// The setters store values exactly as given, with no range check.
/// </summary>
internal sealed class EntryHeader
{
    private hu owner;
    private int index;

    private UInt32 offsetA;
    private UInt32 offsetB;
    private UInt32 offsetC;
    private UInt32 offsetD;
    private UInt32 offsetE;

    public hu GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(hu a)
    {
        this.owner = a;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int a)
    {
        this.index = a;
    }

    public UInt32 GetOffsetA()
    {
        return this.offsetA;
    }

    public void SetOffsetA(UInt32 a)
    {
        this.offsetA = a;
    }

    public uint GetOffsetB()
    {
        return offsetB;
    }

    public void SetOffsetB(UInt32 a)
    {
        offsetB = a;
    }

    public uint GetOffsetC()
    {
        return offsetC;
    }

    public void SetOffsetC(UInt32 a)
    {
        offsetC = a;
    }

    public uint GetOffsetD()
    {
        return offsetD;
    }

    public void SetOffsetD(UInt32 a)
    {
        offsetD = a;
    }

    public uint GetOffsetE()
    {
        return offsetE;
    }

    public void SetOffsetE(UInt32 a)
    {
        offsetE = a;
    }
}

internal sealed class Operator : Expression
{
    private readonly string text;

    private static readonly System.Text.RegularExpressions.Regex pattern = new Regex(
        StringResolver.GetString(241964711));

    /// <summary>
    /// Null text throws ArgumentNullException, and text that does not match the pattern throws
    /// FormatException, so text is always set and valid.
    /// </summary>
    public Operator(string a)
    {
        if (a == null)
            throw new ArgumentNullException(StringResolver.GetString(241964688));
        if (!pattern.IsMatch(a))
            throw new System.FormatException(StringResolver.GetString(241964679) + a + StringResolver.GetString(241964681));
        text = a;
    }

    protected override bool MatchesCore(Expression a)
    {
        Operator e = a as Operator;
        if (e == null)
        {
            return false;
        }

        return this.text.Equals(e.text);
    }

    protected override int SizeCore()
    {
        return this.text.GetHashCode();
    }

    internal override void EmitCore(Emitter a)
    {
        var memoryStream = new System.IO.MemoryStream();
        var reader = new DottedNameReader(this.text);
        var writer = new Emitter(memoryStream);

        // The first two segments are combined into one value as first*40 + second, e.g. 1 and 2
        // give 42.
        int line = Int32.Parse(reader.NextSegment());
        int col = Int32.Parse(reader.NextSegment());
        StreamWriteVarSlong(memoryStream, (long) (line*40 + col));

        while (reader.HasMore())
        {
            string token = reader.NextSegment();
            // if the token can fit on a long, store it
            if (token.Length < 18)
                StreamWriteVarSlong(memoryStream, Int64.Parse(token));
            else
                StreamWriteVarSlong(memoryStream, new Context(token));
        }

        writer.Close();
        // MemoryStream.ToArray still works after the stream is closed.
        a.acc(6, memoryStream.ToArray());
    }

    public override string ToString()
    {
        return this.text;
    }

    private void StreamWriteVarSlong(System.IO.Stream stream, Context value)
    {
        // pre-compute the number of bytes required to write out the variable length value.
        int numBytes = (value.ahl() + 6)/7;
        if (numBytes == 0)
        {
            stream.WriteByte(0);
            return;
        }

        Context tmp = value;
        var buffer = new byte[numBytes];
        // The buffer is filled from the end backward, taking seven bits per step, with every byte
        // first marked as continuing.
        for (int i = (numBytes - 1); i >= 0; --i)
        {
            buffer[i] = (byte) ((tmp.ahm()
                                 & 0x07F) | 0x80);
            tmp = tmp.ahm(7);
        }

        // The last byte clears its high bit so a reader can tell where the value ends.
        buffer[numBytes - 1] &= 0x07F;
        stream.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Writes base-128, most significant group first. Every byte except the last has the high bit
    /// set, and the byte cast keeps only the low eight bits of each shift. For example, 300 becomes
    /// 0x82 0x2C. Values below 128, negatives included, produce a single byte.
    /// </summary>
    private void StreamWriteVarSlong(System.IO.Stream stream, long value)
    {
        // The nested thresholds are 2^7, 2^14, ..., 2^56. Each level that is met adds one more
        // leading byte.
        if (value >= 128)
        {
            if (value >= 16384)
            {
                if (value >= 2097152)
                {
                    if (value >= 268435456)
                    {
                        if (value >= 34359738368L)
                        {
                            if (value >= 4398046511104L)
                            {
                                if (value >= 562949953421312L)
                                {
                                    if (value >= 72057594037927936L)
                                    {
                                        stream.WriteByte((byte) (value >> 56 | 0x80L));
                                    }

                                    stream.WriteByte((byte) (value >> 49 | 0x80L));
                                }

                                stream.WriteByte((byte) (value >> 42 | 0x80L));
                            }

                            stream.WriteByte((byte) (value >> 35 | 0x80L));
                        }

                        stream.WriteByte((byte) (value >> 28 | 0x80L));
                    }

                    stream.WriteByte((byte) (value >> 21 | 0x80L));
                }

                stream.WriteByte((byte) (value >> 14 | 0x80L));
            }

            stream.WriteByte((byte) (value >> 7 | 0x80L));
        }

        stream.WriteByte((byte) (value & 0x7FL));
    }
}

internal sealed class PlatformInfo
{
	private Payload point;

	private cz domain;

	/// <summary>
	/// seed is static and every constructor overwrites it, so the most recently built instance
	/// decides the seed for all of them.
	/// </summary>
	private static byte[] seed;

	private string serialNumber;

	private hb curve;

	private string signatureTag;

    public PlatformInfo()
        : this(true)
    {
    }

    private readonly cc random = new cc();

    public PlatformInfo(bool useBuiltIn)
    {
        if (useBuiltIn)
        {
            Context p = new Context(StringResolver.GetString(241984325), 16);
            Context q = new Context(StringResolver.GetString(241984352), 16);
            Context pp = new Context(StringResolver.GetString(241984143), 16);
            string encodedPoint = StringResolver.GetString(241984170);
            Context k = new Context(StringResolver.GetString(241984247), 16);
            this.curve = new fv(p, q, pp);
            this.point = this.curve.__n089b2aa87df30f26c5ea479f(ByteEncoder.Decode(encodedPoint));
            this.signatureTag = StringResolver.GetString(241984018);
            this.domain = new cz(this.curve, this.point, k);
            PlatformInfo.seed = dt.akd(new Context(StringResolver.GetString(241984052)));
        }
        else
        {
            dw settings = dw.akn();
            this.curve = settings.akm().acr().bdx();
            this.point = settings.akm().acr().bwx();
            this.signatureTag = settings.bvh();
            this.domain = new cz(this.curve, this.point, settings.akm().acr().bdy(), settings.akm().acr().bwy(), settings.akm().acr().bwz());
            PlatformInfo.seed = settings.akl;
        }
    }

    public static bool HasRuntimeType()
    {
        // With throwOnError false, Type.GetType returns null instead of throwing when the type is
        // absent.
        return Type.GetType(StringResolver.GetString(241984117), false) != null;
    }

    /// <summary>生成公共金鑰和私鑰。</summary>
    public void ExchangeCredentials(out string privateKey, out string publicKey)
    {
        ij generator = new ij();
        eh generationParameters = new eh(this.domain, this.random);
        generator.blx(generationParameters);
        fk pair = generator.blx();
        fo privateKeyParams =
            (fo)pair.ayb();
        privateKey = fx.bam(privateKeyParams.aym().bum());
        il publicKeyParams =
            (il)pair.ayc();
        publicKey = fx.bam(
            publicKeyParams.bma().__n5789e4df87da340e12821c98());
    }

    public void CreateRequest(string privateKeyText, string publicKeyText, out fo privKey, out il pubKey)
    {
        privKey = new fo(new Context(fx.bam(privateKeyText)), this.domain);
        pubKey = new il(this.curve.__n089b2aa87df30f26c5ea479f(fx.bam(publicKeyText)), this.domain);
    }

    public il CreateHandle(string publicKeyText)
    {
        return new il(this.curve.__n089b2aa87df30f26c5ea479f(fx.bam(publicKeyText)), this.domain);
    }

    public string VerifyAndRead(string privateKeyText, byte[] seedToSign)
    {
		fo privKey = new fo(new Context(fx.bam(privateKeyText)), this.domain);
		cc seededRandom = t.nv(new byte[][] { PlatformInfo.seed });
		jz signingParams = new jz(privKey, seededRandom);
		fq signer =
			new fq();
		signer.ays(true, signingParams);
        Context[] signature = signer.ays(seedToSign);
		string str = fx.bam(signature[0].bum());
		string s2 = fx.bam(signature[1].bum());
        // The first part of the signature must equal signatureTag. Otherwise FailureException is
        // thrown with the value it got. Only the second part is returned.
        if (str != this.signatureTag)
        {
            throw new FailureException(StringResolver.GetString(241984096) + str);
        }

        return s2;
    }

    public bool Verify(string publicKeyText, byte[] seedToSign, string signature)
    {
        string details;
        return VerifyWithDetails(publicKeyText, seedToSign, signature, out details);
    }

    public bool VerifyWithDetails(string publicKeyText, byte[] seedToSign, string signature, out string details)
    {
        // details collects the inputs for diagnosis, with each byte appended in decimal after the
        // separator. Verify discards it.
        details = string.Empty;
        details = details + string.Format(StringResolver.GetString(241982857), publicKeyText);
        details = details + string.Format(StringResolver.GetString(241982895), signature);
        details = details + StringResolver.GetString(241982916);
        foreach (byte b in seedToSign)
            details += StringResolver.GetString(241982962) + b;
        il publicKey = this.CreateHandle(publicKeyText);
        fq verifier =
            new fq();
        verifier.ays(false, publicKey);
        // Verification uses the stored tag as the first component and the caller's text as the
        // second.
        return verifier.ays(seedToSign, new Context(fx.bam(this.signatureTag)),
                              new Context(fx.bam(signature)));
    }

    public string GetSerialNumber()
    {
        // This check runs on every call, before the cache, so it throws even after a serial was
        // cached.
        if (PlatformInfo.HasRuntimeType())
        {
            throw new System.PlatformNotSupportedException(StringResolver.GetString(241987526));
        }

        if (this.serialNumber == null)
        {
            ManagementClass managementClass =
                new ManagementClass(StringResolver.GetString(241982970));
            ManagementObjectCollection managementObjectCollection =
                managementClass.GetInstances();

            // Only the first instance is read and cached. If there are no instances,
            // FailureException is thrown. A null property value throws NullReferenceException.
            foreach (ManagementObject mo in managementObjectCollection) {
                this.serialNumber = mo.Properties[StringResolver.GetString(241982740)].Value.ToString();
                return this.serialNumber;
            }

            throw new FailureException(StringResolver.GetString(241982722));
        }

        return this.serialNumber;
    }

    public byte[] ComputeSha1(byte[] a)
    {
        var sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
        // SHA-1 always yields 20 bytes.
        return sha1.ComputeHash(a);
    }
}
