/// <summary>
/// Keeps a list of replay nodes. Init must run before Clear or AddNode, because a default struct
/// has a null list. Clone builds an independent list, and CloneToRNet_Replay converts to the
/// network form, with each Count stored as Frame.
/// </summary>
public struct RNetd_Replay {

	#region variable
	public ushort NodeNum;

	public System.Collections.Generic.List<RNetd_Replay_Node> Node;
	#endregion

	#region function
	public void Init() {
		NodeNum = 0;
		Node = new System.Collections.Generic.List<RNetd_Replay_Node>();
	}

	public void Clear() {
		NodeNum = 0;
		Node.Clear();
	}

	/// <summary>
	/// NodeNum is not updated here.
	/// </summary>
	public void AddNode(ushort Count, ushort TroopID) {
		var p = new RNetd_Replay_Node();
		p.Count = Count;
		p.TroopID = TroopID;
		Node.Add(p);
	}

	public RNetd_Replay Clone() {
		var p = new RNetd_Replay();
		p.Init();

		p.NodeNum = NodeNum;

		for (int i = 0; i < Node.Count; i++) {
			var n = Node[i];
			p.AddNode(n.Count, Node[i].TroopID);
		}

		return p;
	}

	public RNet_Replay CloneToRNet_Replay() {
		var p = new RNet_Replay();
		// The output's NodeNum comes from the list size, not from the NodeNum field.
		p.NodeNum = (ushort)Node.Count;
		p.Node = new RDBReplay_Node[p.NodeNum];
		for (int i = 0; i < Node.Count; i++) {
			p.Node[i] = new RDBReplay_Node();
			p.Node[i].TroopID = Node[i].TroopID;
			p.Node[i].Frame = Node[i].Count;
		}

		return p;
	}
	#endregion
}
