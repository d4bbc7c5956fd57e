using UnityEngine;

[RequireComponent( typeof(BoxCollider) )]
[AddComponentMenu( "MyTools/ToolTips" )]
public class ToolTips : MonoBehaviour
{
    public int MailID = 0;

	private static Vector3 BoxSize = new Vector3(524, 110);
	private static Color GizmoxColor = new Color (1, 1, 0, 0.5f);

    public Vector3 TargetPoint;

	private void Awake()
	{
		UIEventListener.Get(this.gameObject, int.MaxValue, int.MaxValue).onClick = ShowTipS;
	}
    private void ShowTipS(GameObject sender)
    {
        Main.UIManager.ShowGameUI(GameUIManager.GameUIType.NewMailTipS, true, false);

        Vector3 Scale = GlobalFunction.UI_Root.GetComponent<UIRoot>().transform.localScale;

        Main.UIManager.UIMessageBox.SetupTipS(transform.position + TargetPoint.MultipliedBy(Scale), (ushort)MailID);

    }

#if UNITY_EDITOR
    //視覺化編輯器
    private void OnDrawGizmos()
    {
        Gizmos.color = GizmoxColor;
        Gizmos.DrawCube( transform.TransformPoint( GetComponent<BoxCollider>().center ), Vector3.Scale( GetComponent<BoxCollider>().size, transform.lossyScale ) );
    }
#endif
}
