/// <summary>
/// A routing node with path weights, link lists and two flag masks that mark which of five slots
/// attackers and defenders occupy. GetBlockSpace finds the first free slot and SetBlockSpace marks
/// or frees one. 255 means no slot, and SetBlockSpace ignores it, so a failed search can be passed
/// straight back in. Init allocates the lists that Clear relies on.
/// </summary>
public struct RoutingTableData
{
	public ushort DepthWeight;

	public ushort KnightWeight;

	public ushort BattleWeight; // 往該路徑去的戰鬥權重

	public bool HasGo;

	public byte AtkerSpace;

	public byte DeferSpace;

	public System.Collections.Generic.List<RBlockPos> LinkBlock;

	public System.Collections.Generic.List<int> LinkBuild;

	public System.Collections.Generic.List<int> BlockAtker;

	public System.Collections.Generic.List<int> BlockDefer;

	public int BlockBuildID;

	public int BlockTrapID;

	/// <summary>
	/// 初始化數值
	/// </summary>
	public void Init()
	{
		DepthWeight = 0;
		KnightWeight = 0;
		BattleWeight = 0;
		HasGo = false;

		AtkerSpace = 0;
		DeferSpace = 0;

		LinkBlock = new System.Collections.Generic.List<RBlockPos>();
		LinkBuild = new System.Collections.Generic.List<int>();
		BlockAtker = new System.Collections.Generic.List<int>();
		BlockDefer = new System.Collections.Generic.List<int>();
		BlockBuildID = 0;
		BlockTrapID = 0;
	}

	/// <summary>
	/// 清除數值
	/// </summary>
	public void Clear()
	{
		DepthWeight = 0;
		KnightWeight = 0;
		BattleWeight = 0;
		HasGo = false;

		AtkerSpace = 0;
		DeferSpace = 0;

		LinkBlock.Clear();
		LinkBuild.Clear();
		BlockAtker.Clear();
		BlockDefer.Clear();
		BlockBuildID = 0;
		BlockTrapID = 0;
	}

	/// <summary>
	/// 取得可用空間
	/// </summary>
	public byte GetBlockSpace(bool IsAttacker)
	{
		if (IsAttacker == true) {
			// Scans slots 0 to 4 in order and returns the lowest index whose flag reads false.
			for (byte i = 0; i < 5; i++) {
				if (GlobalFunction.GetBitsBoolean(AtkerSpace, i) == false) {
					return i;
				}
			}
		} else {
			for (byte i = 0; i < 5; i++) {
				if (GlobalFunction.GetBitsBoolean(DeferSpace, i) == false) {
					return i;
				}
			}
		}

		// All five slots on that side are taken.
		return 255;
	}

	// 設定該路徑是否該空間已被占領
	public void SetBlockSpace(bool IsAttacker, byte PosSpace, bool IsHere)
	{
		if (PosSpace == 255) {
			return;
		}

		if (IsAttacker == true) {
			AtkerSpace = GlobalFunction.SetBitsBoolean(AtkerSpace, PosSpace, IsHere);
		} else {
			DeferSpace = GlobalFunction.SetBitsBoolean(DeferSpace, PosSpace, IsHere);
		}
	}
}
