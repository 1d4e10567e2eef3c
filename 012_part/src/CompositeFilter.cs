/// <summary>
/// Create returns the chosen identifier followed by a body: one value for the BigNumber form, or
/// flags then either a marker and s (when si is zero) or another marker with a list of s, si and
/// ui.
/// </summary>
internal sealed class CompositeFilter : Block
{
	private readonly ProductId id;

	private readonly CommandBase body;

	public CompositeFilter(BigNumber vis)
	{
		id = q.mh;
		body = new bg(vis);
	}

	public CompositeFilter(int flags, int s, int si, int ui)
	{
		id = q.mi;
		BlockSource seq = new BlockSource(new Block[1]
		{
			new bg(flags)
		});
		if (si == 0)
		{
			seq.abf(new Block[]
			{
				q.mk,
				new bg(s)
			});
		}
		else
		{
			seq.abf(new Block[]
			{
				q.ml,
				new BlockList(new Block[]
				{
					new bg(s),
					new bg(si),
					new bg(ui)
				})
			});
		}
		body = new BlockList(seq);
	}

	public override CommandBase Create()
	{
		return new BlockList(new Block[2]
		{
			id,
			body
		});
	}
}
