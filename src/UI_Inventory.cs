/*
 * Builds an inventory screen on top of UIBase by binding child components of its GameObject to
 * public fields by GameObject name. On Awake the fields are bound first, then Init fills fixed
 * texts, wires close handlers and copies the template cell's child names and button colours into
 * static fields. The nested abstract __Cell class uses those static names to find, on demand, the
 * same-named children under each cell root it is given. So Init must have run before any __Cell is
 * built or touched. OnClickCell keeps one selected cell at a time: it restores the previous cell's
 * colours, shows the new cell's description and highlights its background.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

// ReSharper disable CheckNamespace
// ReSharper disable RedundantNameQualifier
// ReSharper disable ConvertIfStatementToConditionalTernaryExpression
// ReSharper disable EmptyNamespace
// ReSharper disable EmptyConstructor
// ReSharper disable InconsistentNaming
// ReSharper disable FieldCanBeMadeReadOnly.Local
// ReSharper disable RedundantStringFormatCall
// ReSharper disable UseNullPropagation
// ReSharper disable RedundantAssignment
// ReSharper disable PossibleNullReferenceException
// ReSharper disable RedundantCheckBeforeAssignment
// ReSharper disable MergeConditionalExpression
// ReSharper disable RedundantTypeArgumentsOfMethod

/// <summary>
/// 背包界面。
/// </summary>
public class UI_Inventory : UIBase
{
	#region Constructors

	/// <summary>
	/// 背包界面。
	/// </summary>
	public UI_Inventory()
	{
	}

	#endregion

	#region Methods

	/// <summary>
	/// 链接组件。
	/// <para>请不要修改本方法中的代码。</para>
	/// </summary>
	private void StartComponentLinks()
	{
		//组件间的引用。

		// ReSharper disable RedundantArrayCreationExpression
		MonoBehaviour[] transArray = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		// ReSharper restore RedundantArrayCreationExpression

		try
		{
			// Walks every MonoBehaviour in this object's hierarchy, inactive ones included because
			// GetComponentsInChildren is passed true. Each one is matched on its GameObject's
			// name, so every component on one named object reaches the same case. Cases with
			// if/else type chains send each of those components to its own field. If two objects
			// share a name, the one later in the array overwrites the earlier binding.
			for (int i = 0; i < transArray.Length; i++)
			{
				// The try sits inside the loop, so an exception from one component is logged and
				// the walk goes on with the next one instead of leaving the rest unbound.
				try
				{
					MonoBehaviour item = transArray[i];

					// Component.name is the owning GameObject's name. Names without a case fall
					// through the switch and bind nothing.
					switch (item.name)
					{
						// The list object carries both a UIPanel and a UIDraggablePanel, and the
						// is tests split them into two fields. A component of any other type on
						// this object is ignored here.
						case "ListPanel":
							if (item is UIPanel)
							{
								// Reached only for the UIPanel component of the list object.
								this.ListPanel = item as UIPanel;
							}
							else if (item is UIDraggablePanel)
							{
								// Reached only for the UIDraggablePanel on the same object, which
								// fills the companion field.
								this.ListPanelDraggable = item as UIDraggablePanel;
							}
							break;

						case "ListGrid":
							// Single-type cases use plain as, which yields null on a type
							// mismatch. They therefore expect the named object to carry only the
							// listed component type, or the field can end up null.
							this.ListGrid = item as UIGrid;
							break;

						case "DragBox":
							// Drag contents for the scroll area. The field's own remark says its
							// edges must start fully outside the panel.
							this.DragBox = item as UIDragPanelContents;
							break;

						case "Cell":
							// Drag contents of the template cell that the list cells are laid out
							// from.
							this.CellDragPanelContents = item as UIDragPanelContents;
							break;

						// The template cell's button object holds up to five button-related
						// components, and each one is routed to its own field by type. Init later
						// reads this UIButton's name and colours, so the cell template must carry
						// a UIButton.
						case "CellButton":
							if (item is UIButton)
								CellButton = item as UIButton;
							else if (item is UIButtonScale)
								CellButtonScale = item as UIButtonScale;
							else if (item is UIButtonOffset)
								CellButtonOffset = item as UIButtonOffset;
							else if (item is UIButtonSound)
								CellButtonSound = item as UIButtonSound;
							else if (item is UIButtonDelegate)
								CellButtonDelegate = item as UIButtonDelegate;
							break;

						case "CellButtonBG":
							// The name of this sprite becomes Name_CellButtonBG in Init. Each
							// __Cell then looks that name up under its own button.
							CellButtonBG = item as UISprite;
							break;

						case "ItemIcon":
							// Init copies this object's name into Name_ItemIcon for the per-cell
							// icon lookup.
							this.ItemIcon = item as UISprite;
							break;

						case "ItemName":
							// Its name becomes Name_ItemName, which __Cell.itemName searches for
							// under each cell root.
							this.ItemName = item as UILabel;
							break;

						case "ItemNumsB":
							// Number background sprite; its name feeds Name_ItemNumsB.
							this.ItemNumsB = item as UISprite;
							break;

						case "ItemNums":
							// Number label; its name feeds Name_ItemNums.
							this.ItemNums = item as UILabel;
							break;

						case "WindowPanel":
							// Outer window panel, bound here for the rest of the screen's code.
							this.WindowPanel = item as UIPanel;
							break;

						case "BackButton":
							// The close button's object carries several components, routed by
							// type. Init needs its UIButtonDelegate to hook OnCloseClick.
							if (item is UIButton)
								BackButton = item as UIButton;
							else if (item is UIButtonScale)
								BackButtonScale = item as UIButtonScale;
							else if (item is UIButtonOffset)
								BackButtonOffset = item as UIButtonOffset;
							else if (item is UIButtonSound)
								BackButtonSound = item as UIButtonSound;
							else if (item is UIButtonDelegate)
								BackButtonDelegate = item as UIButtonDelegate;
							break;

						case "BackButtonBG":
							BackButtonBG = item as UISprite;
							break;

						case "Description":
							// Detail label. Init clears it and OnClickCell fills it from the
							// selected cell.
							this.Description = item as UILabel;
							break;

						case "DescriptionBG":
							this.DescriptionBG = item as UISprite;
							break;

						case "EmptyHint":
							// Init fills this label with the empty-list hint text.
							this.EmptyHint = item as UILabel;
							break;

						case "PanelBase":
							this.PanelBase = item as UISprite;
							break;

						case "FoodIcon":
							// Each resource icon and number pair is bound separately.
							// LoadPlayerResources writes only the three number labels.
							this.FoodIcon = item as UISprite;
							break;

						case "FoodNumber":
							this.FoodNumber = item as UILabel;
							break;

						case "RubyIcon":
							this.RubyIcon = item as UISprite;
							break;

						case "RubyNumber":
							// LoadPlayerResources writes the saved Gold value into this label.
							this.RubyNumber = item as UILabel;
							break;

						case "StoneIcon":
							this.StoneIcon = item as UISprite;
							break;

						case "StoneNumber":
							this.StoneNumber = item as UILabel;
							break;

						case "Lbl_ResChgObj":
							// transArray[i] is the same reference as item, so these cases bind
							// exactly like the others.
							Lbl_ResChgObj = transArray[i] as UILabel;
							break;

						case "Sprite_ResChgObj":
							Sprite_ResChgObj = transArray[i] as UISprite;
							break;

						case "Lbl_Title":
							// Init sets this label's text to the screen title constant.
							Lbl_Title = transArray[i] as UILabel;
							break;

						case "SSprite_Title":
							SSprite_Title = transArray[i] as UISprite;
							break;

						case "SSprite_BBG":
							// Only the UIButtonDelegate on this object is kept, and Init points it
							// at OnCloseClick as a second way to close.
							if (transArray[i] is UIButtonDelegate)
								SSprite_BBG_Delegate = transArray[i] as UIButtonDelegate;
							break;

						case "SSprite_TabBG":
							// Tab strip background, cast to the sliced sprite type rather than
							// UISprite.
							SSprite_TabBG = transArray[i] as UISlicedSprite;
							break;

						case "Btn_Tab1":
							// Tabs one to five repeat the same pattern: the button, its delegate,
							// background, label, and a second label and sprite pair named for
							// mail.
							if (item is UIButton)
								Btn_Tab1 = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_Tab1_Delegate = item as UIButtonDelegate;
							break;

						case "Btn_Tab1_BG":
							Btn_Tab1_BG = item as UISprite;
							break;

						case "Btn_Tab1_Label":
							Btn_Tab1_Label = item as UILabel;
							break;

						case "Btn_Tab1_MailLabel":
							Btn_Tab1_MailLabel = item as UILabel;
							break;

						case "Btn_Tab1_MailBG":
							Btn_Tab1_MailBG = item as UISprite;
							break;

						case "Btn_Tab2":
							// Second tab, bound exactly like the first.
							if (item is UIButton)
								Btn_Tab2 = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_Tab2_Delegate = item as UIButtonDelegate;
							break;

						case "Btn_Tab2_BG":
							Btn_Tab2_BG = item as UISprite;
							break;

						case "Btn_Tab2_Label":
							Btn_Tab2_Label = item as UILabel;
							break;

						case "Btn_Tab2_MailLabel":
							Btn_Tab2_MailLabel = item as UILabel;
							break;

						case "Btn_Tab2_MailBG":
							Btn_Tab2_MailBG = item as UISprite;
							break;

						case "Btn_Tab3":
							if (item is UIButton)
								Btn_Tab3 = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_Tab3_Delegate = item as UIButtonDelegate;
							break;

						case "Btn_Tab3_BG":
							Btn_Tab3_BG = item as UISprite;
							break;

						case "Btn_Tab3_Label":
							Btn_Tab3_Label = item as UILabel;
							break;

						case "Btn_Tab3_MailLabel":
							Btn_Tab3_MailLabel = item as UILabel;
							break;

						case "Btn_Tab3_MailBG":
							Btn_Tab3_MailBG = item as UISprite;
							break;

						case "Btn_Tab4":
							if (item is UIButton)
								Btn_Tab4 = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_Tab4_Delegate = item as UIButtonDelegate;
							break;

						case "Btn_Tab4_BG":
							Btn_Tab4_BG = item as UISprite;
							break;

						case "Btn_Tab4_Label":
							Btn_Tab4_Label = item as UILabel;
							break;

						case "Btn_Tab4_MailLabel":
							Btn_Tab4_MailLabel = item as UILabel;
							break;

						case "Btn_Tab4_MailBG":
							Btn_Tab4_MailBG = item as UISprite;
							break;

						case "Btn_Tab5":
							if (item is UIButton)
								Btn_Tab5 = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_Tab5_Delegate = item as UIButtonDelegate;
							break;

						case "Btn_Tab5_BG":
							Btn_Tab5_BG = item as UISprite;
							break;

						case "Btn_Tab5_Label":
							Btn_Tab5_Label = item as UILabel;
							break;

						case "Btn_Tab5_MailLabel":
							Btn_Tab5_MailLabel = item as UILabel;
							break;

						case "Btn_Tab5_MailBG":
							Btn_Tab5_MailBG = item as UISprite;
							break;

						case "Pnl_Equipment":
							// Root panel of the equipment section; the bindings that follow belong
							// to its list, detail and filter controls.
							this.Pnl_Equipment = item as UIPanel;
							break;

						case "Btn_AllType":
							// The all-types filter button keeps its UIButton and delegate in
							// separate fields.
							if (item is UIButton)
								this.Btn_AllType = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_AllType_Delegate = item as UIButtonDelegate;
							break;

						case "Btn_AllType_BG":
							Btn_AllType_BG = item as UISprite;
							break;

						case "Btn_AllType_Label":
							Btn_AllType_Label = item as UILabel;
							break;

						case "Pnl_EquipList":
							// The equipment list repeats the ListPanel split between the panel and
							// its draggable component.
							if (item is UIPanel)
							{
								Pnl_EquipList = item as UIPanel;
							}
							else if (item is UIDraggablePanel)
							{
								Pnl_EquipListDraggable = item as UIDraggablePanel;
							}
							break;

						case "Grid_EquipList":
							this.Grid_EquipList = item as UIGrid;
							break;

						case "CellBtnEquip":
							// Drag contents of the equipment cell template.
							this.CellBtn_EquipDragPanelContents = item as UIDragPanelContents;
							break;

						case "Btn_Equip":
							// Besides the button and delegate, this object also yields a
							// UIButtonPlayAnimation. That is the type Open and Close take.
							if (item is UIButton)
								Btn_Equip = item as UIButton;
							else if (item is UIButtonPlayAnimation)
								Btn_Equip_AniPlayer = item as UIButtonPlayAnimation;
							else if (item is UIButtonDelegate)
								Btn_EquipDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_EquipIconBG":
							Sprite_EquipIconBG = item as UISprite;
							break;

						case "Sprite_EquipIconBG2":
							Sprite_EquipIconBG2 = item as UISprite;
							break;

						case "Sprite_EquipIconBGCenter":
							Sprite_EquipIconBGCenter = item as UISprite;
							break;

						case "Sprite_EquipIcon":
							Sprite_EquipIcon = item as UISprite;
							break;

						case "Lbl_EquipNum":
							// Count label on the equipment detail icon.
							Lbl_EquipNum = item as UILabel;
							break;

						case "Lbl_QuestionMark":
							Lbl_QuestionMark = item as UILabel;
							break;

						case "Sprite_EquipItemStar1":
							// Three star sprites for the equipment icon, each bound by its own
							// numbered name.
							Sprite_EquipItemStar1 = item as UISprite;
							break;

						case "Sprite_EquipItemStar2":
							Sprite_EquipItemStar2 = item as UISprite;
							break;

						case "Sprite_EquipItemStar3":
							Sprite_EquipItemStar3 = item as UISprite;
							break;

						case "Sprite_EquipItemRedMarkBG":
							Sprite_EquipItemRedMarkBG = item as UISprite;
							break;

						case "Lbl_RedMark":
							Lbl_RedMark = item as UILabel;
							break;

						case "Btn_SwordType":
							// Each job-type filter button yields up to three fields: UIButton,
							// UIButtonDelegate and TweenScale. The types are distinct, so the
							// order of the is tests does not change which field a component lands
							// in.
							if (item is UIButton)
								Btn_SwordType = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_SwordTypeDelegate = item as UIButtonDelegate;
							else if (item is TweenScale)
								Btn_SwordTypeTweenScale = item as TweenScale;
							break;

						case "Btn_RiderType":
							// Rider filter, same three-way split as the sword filter.
							if (item is UIButton)
								this.Btn_RiderType = item as UIButton;
							else if (item is TweenScale)
								Btn_RiderTypeTweenScale = item as TweenScale;
							else if (item is UIButtonDelegate)
								Btn_RiderTypeDelegate = item as UIButtonDelegate;
							break;

						case "Btn_ArcherType":
							if (item is UIButton)
								this.Btn_ArcherType = item as UIButton;
							else if (item is TweenScale)
								Btn_ArcherTypeTweenScale = item as TweenScale;
							else if (item is UIButtonDelegate)
								Btn_ArcherTypeDelegate = item as UIButtonDelegate;
							break;

						case "Btn_MagiciantType":
							if (item is UIButton)
								this.Btn_MagiciantType = item as UIButton;
							else if (item is TweenScale)
								Btn_MagiciantTypeTweenScale = item as TweenScale;
							else if (item is UIButtonDelegate)
								Btn_MagiciantTypeDelegate = item as UIButtonDelegate;
							break;

						case "Btn_LancerType":
							if (item is UIButton)
								this.Btn_LancerType = item as UIButton;
							else if (item is TweenScale)
								Btn_LancerTypeTweenScale = item as TweenScale;
							else if (item is UIButtonDelegate)
								Btn_LancerTypeDelegate = item as UIButtonDelegate;
							break;

						case "Btn_SapperType":
							if (item is UIButton)
								this.Btn_SapperType = item as UIButton;
							else if (item is TweenScale)
								Btn_SapperTypeTweenScale = item as TweenScale;
							else if (item is UIButtonDelegate)
								Btn_SapperTypeDelegate = item as UIButtonDelegate;
							break;

						case "Btn_BomberType":
							if (item is UIButton)
								this.Btn_BomberType = item as UIButton;
							else if (item is TweenScale)
								Btn_BomberTypeTweenScale = item as TweenScale;
							else if (item is UIButtonDelegate)
								Btn_BomberTypeDelegate = item as UIButtonDelegate;
							break;

						case "Btn_LegendType":
							if (item is UIButton)
								this.Btn_LegendType = item as UIButton;
							else if (item is TweenScale)
								Btn_LegendTypeTweenScale = item as TweenScale;
							else if (item is UIButtonDelegate)
								Btn_LegendTypeDelegate = item as UIButtonDelegate;
							break;

						case "Btn_ST_BG":
							// Background sprites of the eight job-type buttons. The short codes in
							// the names pair each one with its button.
							Btn_ST_BG = item as UISprite;
							break;

						case "Btn_RT_BG":
							Btn_RT_BG = item as UISprite;
							break;

						case "Btn_AT_BG":
							Btn_AT_BG = item as UISprite;
							break;

						case "Btn_MT_BG":
							Btn_MT_BG = item as UISprite;
							break;

						case "Btn_LT_BG":
							Btn_LT_BG = item as UISprite;
							break;

						case "Btn_SaT_BG":
							Btn_SaT_BG = item as UISprite;
							break;

						case "Btn_BT_BG":
							Btn_BT_BG = item as UISprite;
							break;

						case "Btn_LeT_BG":
							Btn_LeT_BG = item as UISprite;
							break;

						case "Lbl_AllEquipNums":
							// Label for the total equipment count.
							Lbl_AllEquipNums = item as UILabel;
							break;

						case "Btn_JobTypeBG":
							Btn_JobTypeBG = item as UISprite;
							break;

						case "Lbl_ST_MailLabel":
							// Per-job mail labels and sprites follow, one of each for each of the
							// eight job types.
							this.Lbl_ST_MailLabel = item as UILabel;
							break;

						case "Lbl_RT_MailLabel":
							this.Lbl_RT_MailLabel = item as UILabel;
							break;

						case "Lbl_AT_MailLabel":
							this.Lbl_AT_MailLabel = item as UILabel;
							break;

						case "Lbl_MT_MailLabel":
							this.Lbl_MT_MailLabel = item as UILabel;
							break;

						case "Lbl_LT_MailLabel":
							this.Lbl_LT_MailLabel = item as UILabel;
							break;

						case "Lbl_SaT_MailLabel":
							this.Lbl_SaT_MailLabel = item as UILabel;
							break;

						case "Lbl_BT_MailLabel":
							this.Lbl_BT_MailLabel = item as UILabel;
							break;

						case "Lbl_LeT_MailLabel":
							this.Lbl_LeT_MailLabel = item as UILabel;
							break;

						case "Sprite_ST_MailBG":
							Sprite_ST_MailBG = item as UISprite;
							break;

						case "Sprite_RT_MailBG":
							Sprite_RT_MailBG = item as UISprite;
							break;

						case "Sprite_AT_MailBG":
							Sprite_AT_MailBG = item as UISprite;
							break;

						case "Sprite_MT_MailBG":
							Sprite_MT_MailBG = item as UISprite;
							break;

						case "Sprite_LT_MailBG":
							Sprite_LT_MailBG = item as UISprite;
							break;

						case "Sprite_SaT_MailBG":
							Sprite_SaT_MailBG = item as UISprite;
							break;

						case "Sprite_BT_MailBG":
							Sprite_BT_MailBG = item as UISprite;
							break;

						case "Sprite_LeT_MailBG":
							Sprite_LeT_MailBG = item as UISprite;
							break;

						case "Btn_Merge":
							// The merge, source and compose buttons each split into UIButton,
							// UIButtonScale and UIButtonDelegate, and each has its own label and
							// background.
							if (item is UIButton)
								Btn_Merge = item as UIButton;
							else if (item is UIButtonScale)
								Btn_Merge_Scale = item as UIButtonScale;
							else if (item is UIButtonDelegate)
								Btn_Merge_Delegate = item as UIButtonDelegate;
							break;

						case "Lbl_BtnMerge":
							Lbl_BtnMerge = item as UILabel;
							break;

						case "Sprite_BtnMergeBG":
							Sprite_BtnMergeBG = item as UISprite;
							break;

						case "Btn_Source":
							// Source button, same split as the merge button.
							if (item is UIButton)
								Btn_Source = item as UIButton;
							else if (item is UIButtonScale)
								Btn_Source_Scale = item as UIButtonScale;
							else if (item is UIButtonDelegate)
								Btn_Source_Delegate = item as UIButtonDelegate;
							break;

						case "Lbl_BtnSource":
							Lbl_BtnSource = item as UILabel;
							break;

						case "Sprite_BtnSourceBG":
							Sprite_BtnSourceBG = item as UISprite;
							break;

						case "Btn_Compose":
							// Compose button, same split again.
							if (item is UIButton)
								Btn_Compose = item as UIButton;
							else if (item is UIButtonScale)
								Btn_Compose_Scale = item as UIButtonScale;
							else if (item is UIButtonDelegate)
								Btn_Compose_Delegate = item as UIButtonDelegate;
							break;

						case "Lbl_BtnCompose":
							Lbl_BtnCompose = item as UILabel;
							break;

						case "Sprite_BtnComposeBG":
							Sprite_BtnComposeBG = item as UISprite;
							break;

						case "Lbl_EquipName":
							Lbl_EquipName = item as UILabel;
							break;

						case "Lbl_EquipDropFrom":
							Lbl_EquipDropFrom = item as UILabel;
							break;

						case "Sprite_EquUi_PlusArmor1":
							// Detail-area sprites and labels for the selected equipment, bound one
							// to one by name.
							Sprite_EquUi_PlusArmor1 = item as UISprite;
							break;

						case "Sprite_EquUi_PlusArmor2":
							Sprite_EquUi_PlusArmor2 = item as UISprite;
							break;

						case "Sprite_EquUi_PlusArmor3":
							Sprite_EquUi_PlusArmor3 = item as UISprite;
							break;

						case "Sprite_EquUi_PlusArmor4":
							Sprite_EquUi_PlusArmor4 = item as UISprite;
							break;

						case "Sprite_EquUi_PA_Arrow1":
							Sprite_EquUi_PA_Arrow1 = item as UISprite;
							break;

						case "Sprite_EquUi_PA_Arrow2":
							Sprite_EquUi_PA_Arrow2 = item as UISprite;
							break;

						case "Lbl_EquipUi_PlusArmor1":
							Lbl_EquipUi_PlusArmor1 = item as UILabel;
							break;

						case "Lbl_EquipUi_PlusArmor2":
							Lbl_EquipUi_PlusArmor2 = item as UILabel;
							break;

						case "Lbl_EquipUi_PlusArmorDesr":
							Lbl_EquipUi_PlusArmorDesr = item as UILabel;
							break;

						case "Lbl_MergeTip":
							// Tip label for merging, next to the merge mark panel and sprite.
							Lbl_MergeTip = item as UILabel;
							break;

						case "Pnl_MergeMark":
							Pnl_MergeMark = item as UIPanel;
							break;

						case "Sprite_EquUi_Mark":
							Sprite_EquUi_Mark = item as UISprite;
							break;

						case "Btn_Wear":
							// The wear button keeps only its UIButton and delegate.
							if (item is UIButton)
								Btn_Wear = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_Wear_Delegate = item as UIButtonDelegate;
							break;

						case "Lbl_BtnWear":
							Lbl_BtnWear = item as UILabel;
							break;

						case "Pnl_Summon":
							// Root panel of the summon section.
							this.Pnl_Summon = item as UIPanel;
							break;

						case "Pnl_SummonList":
							// The summon list follows the same split between the panel and its
							// draggable component as the other lists.
							if (item is UIPanel)
							{
								Pnl_SummonList = item as UIPanel;
							}
							else if (item is UIDraggablePanel)
							{
								Pnl_SummonListDraggable = item as UIDraggablePanel;
							}
							break;

						case "Grid_SummonList":
							this.Grid_SummonList = item as UIGrid;
							break;

						case "CellBtnSummon":
							// Drag contents of the summon cell template.
							this.CellBtnSummonDragPanelContents = item as UIDragPanelContents;
							break;

						case "Btn_Summon":
							// Summon button and delegate, bound as separate fields.
							if (item is UIButton)
								Btn_Summon = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_SummonDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_SummonIconBG":
							Sprite_SummonIconBG = item as UISprite;
							break;

						case "Sprite_SummonIconBGCenter":
							Sprite_SummonIconBGCenter = item as UISprite;
							break;

						case "Sprite_SummonIcon":
							Sprite_SummonIcon = item as UISprite;
							break;

						case "Sprite_SummonItemStar1":
							Sprite_SummonItemStar1 = item as UISprite;
							break;

						case "Sprite_SummonItemStar2":
							Sprite_SummonItemStar2 = item as UISprite;
							break;

						case "Sprite_SummonItemStar3":
							Sprite_SummonItemStar3 = item as UISprite;
							break;

						case "Btn_SendSummon":
							// Send-summon button, with its label, background and a cost sprite
							// following.
							if (item is UIButton)
								Btn_SendSummon = item as UIButton;
							else if (item is UIButtonDelegate)
								Btn_SendSummon_Delegate = item as UIButtonDelegate;
							break;

						case "Lbl_BtnSendSummon":
							Lbl_BtnSendSummon = item as UILabel;
							break;

						case "Sprite_BtnSendSummonBG":
							Sprite_BtnSendSummonBG = item as UISprite;
							break;

						case "Sprite_SummonCost":
							Sprite_SummonCost = item as UISprite;
							break;

						case "RightArrowBG":
							// Arrow backgrounds are cast to UISlicedSprite. No case binds the
							// RightArrow or LeftArrow panel fields.
							RightArrowBG = transArray[i] as UISlicedSprite;
							break;

						case "LeftArrowBG":
							LeftArrowBG = transArray[i] as UISlicedSprite;
							break;

						case "Lbl_SBI_Name":
							// Name, description, two plus labels with arrows and four plus sprites
							// for the summon detail block follow.
							Lbl_SBI_Name = item as UILabel;
							break;

						case "Lbl_SBI_Desr":
							Lbl_SBI_Desr = item as UILabel;
							break;

						case "Lbl_SBI_PlusAT1":
							Lbl_SBI_PlusAT1 = item as UILabel;
							break;

						case "Lbl_SBI_PlusAT2":
							Lbl_SBI_PlusAT2 = item as UILabel;
							break;

						case "Sprite_SBI_PlusArrow1":
							Sprite_SBI_PlusArrow1 = item as UISprite;
							break;

						case "Sprite_SBI_PlusArrow2":
							Sprite_SBI_PlusArrow2 = item as UISprite;
							break;

						case "Sprite_SBI_PlusAT1":
							Sprite_SBI_PlusAT1 = item as UISprite;
							break;

						case "Sprite_SBI_PlusAT2":
							Sprite_SBI_PlusAT2 = item as UISprite;
							break;

						case "Sprite_SBI_PlusAT3":
							Sprite_SBI_PlusAT3 = item as UISprite;
							break;

						case "Sprite_SBI_PlusAT4":
							Sprite_SBI_PlusAT4 = item as UISprite;
							break;

						case "Sprite_SBI_Icon":
							// Icon, icon backgrounds and three stars for the summon detail block.
							Sprite_SBI_Icon = item as UISprite;
							break;

						case "Sprite_SBI_IconBG":
							Sprite_SBI_IconBG = item as UISprite;
							break;

						case "Sprite_SBI_IconBGCenter":
							Sprite_SBI_IconBGCenter = item as UISprite;
							break;

						case "Sprite_SBI_Star1":
							Sprite_SBI_Star1 = item as UISprite;
							break;

						case "Sprite_SBI_Star2":
							Sprite_SBI_Star2 = item as UISprite;
							break;

						case "Sprite_SBI_Star3":
							Sprite_SBI_Star3 = item as UISprite;
							break;

						case "Lbl_SMI1_Name":
							// Six material slots, SMI1 to SMI6, share one layout: a name label, a
							// count label, an icon, two icon backgrounds and three stars.
							Lbl_SMI1_Name = item as UILabel;
							break;

						case "Lbl_SMI1_Num":
							Lbl_SMI1_Num = item as UILabel;
							break;

						case "Sprite_SMI1_Icon":
							// The icon object may also carry a UIButtonDelegate, which makes the
							// icon itself clickable. The is tests keep the sprite and the delegate
							// apart.
							if (item is UISprite)
								Sprite_SMI1_Icon = item as UISprite;
							else if (item is UIButtonDelegate)
								Sprite_SMI1_IconDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_SMI1_IconBG":
							Sprite_SMI1_IconBG = item as UISprite;
							break;

						case "Sprite_SMI1_IconBGCenter":
							Sprite_SMI1_IconBGCenter = item as UISprite;
							break;

						case "Sprite_SMI1_Star1":
							Sprite_SMI1_Star1 = item as UISprite;
							break;

						case "Sprite_SMI1_Star2":
							Sprite_SMI1_Star2 = item as UISprite;
							break;

						case "Sprite_SMI1_Star3":
							Sprite_SMI1_Star3 = item as UISprite;
							break;

						case "Lbl_SMI2_Name":
							Lbl_SMI2_Name = item as UILabel;
							break;

						case "Lbl_SMI2_Num":
							Lbl_SMI2_Num = item as UILabel;
							break;

						case "Sprite_SMI2_Icon":
							// Second material slot, bound like the first.
							if (item is UISprite)
								Sprite_SMI2_Icon = item as UISprite;
							else if (item is UIButtonDelegate)
								Sprite_SMI2_IconDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_SMI2_IconBG":
							Sprite_SMI2_IconBG = item as UISprite;
							break;

						case "Sprite_SMI2_IconBGCenter":
							Sprite_SMI2_IconBGCenter = item as UISprite;
							break;

						case "Sprite_SMI2_Star1":
							Sprite_SMI2_Star1 = item as UISprite;
							break;

						case "Sprite_SMI2_Star2":
							Sprite_SMI2_Star2 = item as UISprite;
							break;

						case "Sprite_SMI2_Star3":
							Sprite_SMI2_Star3 = item as UISprite;
							break;

						case "Lbl_SMI3_Name":
							Lbl_SMI3_Name = item as UILabel;
							break;

						case "Lbl_SMI3_Num":
							Lbl_SMI3_Num = item as UILabel;
							break;

						case "Sprite_SMI3_Icon":
							// Third material slot.
							if (item is UISprite)
								Sprite_SMI3_Icon = item as UISprite;
							else if (item is UIButtonDelegate)
								Sprite_SMI3_IconDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_SMI3_IconBG":
							Sprite_SMI3_IconBG = item as UISprite;
							break;

						case "Sprite_SMI3_IconBGCenter":
							Sprite_SMI3_IconBGCenter = item as UISprite;
							break;

						case "Sprite_SMI3_Star1":
							Sprite_SMI3_Star1 = item as UISprite;
							break;

						case "Sprite_SMI3_Star2":
							Sprite_SMI3_Star2 = item as UISprite;
							break;

						case "Sprite_SMI3_Star3":
							Sprite_SMI3_Star3 = item as UISprite;
							break;

						case "Lbl_SMI4_Name":
							Lbl_SMI4_Name = item as UILabel;
							break;

						case "Lbl_SMI4_Num":
							Lbl_SMI4_Num = item as UILabel;
							break;

						case "Sprite_SMI4_Icon":
							// Fourth material slot.
							if (item is UISprite)
								Sprite_SMI4_Icon = item as UISprite;
							else if (item is UIButtonDelegate)
								Sprite_SMI4_IconDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_SMI4_IconBG":
							Sprite_SMI4_IconBG = item as UISprite;
							break;

						case "Sprite_SMI4_IconBGCenter":
							Sprite_SMI4_IconBGCenter = item as UISprite;
							break;

						case "Sprite_SMI4_Star1":
							Sprite_SMI4_Star1 = item as UISprite;
							break;

						case "Sprite_SMI4_Star2":
							Sprite_SMI4_Star2 = item as UISprite;
							break;

						case "Sprite_SMI4_Star3":
							Sprite_SMI4_Star3 = item as UISprite;
							break;

						case "Lbl_SMI5_Name":
							Lbl_SMI5_Name = item as UILabel;
							break;

						case "Lbl_SMI5_Num":
							Lbl_SMI5_Num = item as UILabel;
							break;

						case "Sprite_SMI5_Icon":
							// Fifth material slot.
							if (item is UISprite)
								Sprite_SMI5_Icon = item as UISprite;
							else if (item is UIButtonDelegate)
								Sprite_SMI5_IconDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_SMI5_IconBG":
							Sprite_SMI5_IconBG = item as UISprite;
							break;

						case "Sprite_SMI5_IconBGCenter":
							Sprite_SMI5_IconBGCenter = item as UISprite;
							break;

						case "Sprite_SMI5_Star1":
							Sprite_SMI5_Star1 = item as UISprite;
							break;

						case "Sprite_SMI5_Star2":
							Sprite_SMI5_Star2 = item as UISprite;
							break;

						case "Sprite_SMI5_Star3":
							Sprite_SMI5_Star3 = item as UISprite;
							break;

						case "Lbl_SMI6_Name":
							Lbl_SMI6_Name = item as UILabel;
							break;

						case "Lbl_SMI6_Num":
							Lbl_SMI6_Num = item as UILabel;
							break;

						case "Sprite_SMI6_Icon":
							// Sixth material slot.
							if (item is UISprite)
								Sprite_SMI6_Icon = item as UISprite;
							else if (item is UIButtonDelegate)
								Sprite_SMI6_IconDelegate = item as UIButtonDelegate;
							break;

						case "Sprite_SMI6_IconBG":
							Sprite_SMI6_IconBG = item as UISprite;
							break;

						case "Sprite_SMI6_IconBGCenter":
							Sprite_SMI6_IconBGCenter = item as UISprite;
							break;

						case "Sprite_SMI6_Star1":
							Sprite_SMI6_Star1 = item as UISprite;
							break;

						case "Sprite_SMI6_Star2":
							Sprite_SMI6_Star2 = item as UISprite;
							break;

						case "Sprite_SMI6_Star3":
							Sprite_SMI6_Star3 = item as UISprite;
							break;

						case "Lbl_SummonDesr":
							// Last named case: the summon description label.
							Lbl_SummonDesr = item as UILabel;
							break;
					}
				}
				catch (Exception Exc)
				{
					// Logs with this screen as the context object, so the message points at this
					// GameObject.
					Debug.LogException(Exc, this);
				}
			}
		}
		finally
		{
		}
	}

	/// <summary>
	/// 灰色。
	/// </summary>
	private static readonly Color GreyColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	/// <summary>
	/// Unity calls Awake once when the object loads. Binding must come first because Init
	/// dereferences the bound fields straight away.
	/// </summary>
	public void Awake()
	{
		// Fills every public component field from the child hierarchy.
		StartComponentLinks();

		// Virtual, so a subclass's Init runs here; it must call this one to get the shared setup.
		Init();
	}

	/// <summary>
	/// 初始化。
	/// </summary>
	protected virtual void Init()
	{
		// All steps share one try. If any bound field is null, the remaining steps are skipped,
		// while the earlier ones keep their effect. For example, a missing BackButtonDelegate
		// would leave the Name_ statics and both colours unset.
		try
		{
			// Resets the screen to its parent's origin.
			this.transform.localPosition = Vector3.zero;

			// Title and empty-hint texts come from CONSTSTRING. The description stays empty until
			// a cell is clicked.
			Lbl_Title.text = CONSTSTRING.UI_Inventory_TITLE;
			this.Description.text = string.Empty;
			EmptyHint.text = CONSTSTRING.UI_INVENTORY_EMPTY;

			// Plain assignment replaces whatever handler these delegates held. The back button and
			// the SSprite_BBG object both close the screen through the same method.
			BackButtonDelegate.OnClick_Event = OnCloseClick;
			SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;

			// The template's child names go into static fields shared by every __Cell. Each cell
			// can then find its own same-named children under its own root. A later Init on
			// another instance overwrites these values.
			Name_CellButton = this.CellButton.name;
			Name_CellButtonBG = this.CellButtonBG.name;
			Name_ItemIcon = this.ItemIcon.name;
			Name_ItemName = this.ItemName.name;
			Name_ItemNums = this.ItemNums.name;
			Name_ItemNumsB = this.ItemNumsB.name;

			// The template button's default and hover colours become the shared normal and
			// selected colours. OnClickCell paints the chosen cell's background with
			// SelectedColor.
			DefaultColor = CellButton.defaultColor;
			SelectedColor = CellButton.hover;
		}
		catch (Exception Exc)
		{
			// Logs and swallows the failure, so Awake returns normally even when setup stopped
			// partway.
			Debug.LogError(Exc, this);
		}
	}

	/// <summary>
	/// Copy of the text OnClickCell last put into Description, kept for subclasses to read back.
	/// </summary>
	protected string CurItemDesr = string.Empty;

	/// <summary>
	/// Writes the saved Gold, Food and Stone values into their number labels. Open calls it each
	/// time the screen opens, so the figures are read fresh rather than cached.
	/// </summary>
	public void LoadPlayerResources()
	{
		RubyNumber.text = Main.SaveData.Gold.ToString();
		FoodNumber.text = Main.SaveData.Food.ToString();
		StoneNumber.text = Main.SaveData.Stone.ToString();
	}

	#endregion

	#region Delegates

	/// <summary>
	/// 选择单元格。
	/// </summary>
	/// <param name="whichCell">选择的单元格。</param>
	protected delegate void CellEventHandler(__Cell whichCell);

	#endregion

	#region Nested Types

	/// <summary>
	/// 单元格。
	/// 使用时，需要继承之。
	/// </summary>
	protected abstract class __Cell
	{
		#region Fields

		/// <summary>
		/// 根。
		/// </summary>
		private GameObject _root;

		/// <summary>
		/// 按钮。
		/// </summary>
		private UIButton _cellButton;

		/// <summary>
		/// 按钮缩放。
		/// </summary>
		private UIButtonScale _cellButtonScale;

		/// <summary>
		/// 按钮缩放。
		/// </summary>
		private UIButtonOffset _cellButtonOffset;

		/// <summary>
		/// 按钮声音。
		/// </summary>
		private UIButtonSound _cellButtonSound;

		/// <summary>
		/// 按钮事件。
		/// </summary>
		private UIButtonDelegate _celleButtonDelegate;

		/// <summary>
		/// 按钮背景。
		/// </summary>
		private UISprite _cellButtonBG;

		/// <summary>
		/// 图标。
		/// </summary>
		private UISprite _itemIcon;

		/// <summary>
		/// 名称。
		/// </summary>
		private UILabel _itemName;

		/// <summary>
		/// 数量背景。
		/// </summary>
		private UISprite _itemNumsB;

		/// <summary>
		/// 数量。
		/// </summary>
		private UILabel _itemNums;

		/// <summary>
		/// 颜色。
		/// </summary>
		private Color _baseColor;

		/// <summary>
		/// Set once in the constructor and exposed read-only. OnClickCell uses it to look up the
		/// item's table data.
		/// </summary>
		private UInt16 _ItemID;

		#endregion

		#region Constructors

		/// <summary>
		/// 初始化Cell。
		/// </summary>
		/// <param name="root">根。</param>
		/// <param name="clickProc">响应点击的处理。</param>
		public __Cell(GameObject root, CellEventHandler clickProc, UInt16 vItemID)
		{
			// Root must be stored first: the handler wiring two lines down goes through
			// cellButton, which searches under Root.
			_root = root;

			// Adding a null clickProc leaves the event without subscribers. OnCellClick checks for
			// that case before raising it.
			this.CellClick += clickProc;
			// Reading cellButtonDelegate triggers a chain of lookups: first the button under Root
			// by Name_CellButton, then the delegate on that button's object. Init must already
			// have set Name_CellButton, or the lookup runs with a null name.
			this.cellButtonDelegate.OnClick_Event += OnCellClick;

            // The item id is fixed for the cell's lifetime; no setter exists.
            _ItemID = vItemID;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Read-only view of the id given to the constructor.
		/// </summary>
		public UInt16 ItemID
		{
			get
			{
				return _ItemID;
			}
		}

		/// <summary>
		/// 根。
		/// </summary>
		public GameObject Root
		{
			// The GameObject under which every named child of this cell is searched.
			get
			{
				return _root;
			}
		}

		/// <summary>
		/// 颜色。
		/// </summary>
		public Color baseColor
		{
			// Colour OnClickCell puts back on the cell's background, and on its icon for most item
			// kinds, when another cell is selected. Whoever creates the cell must set it, or
			// deselection paints the struct's default colour.
			get
			{
				return _baseColor;
			}
			set
			{
				_baseColor = value;
			}
		}

		/// <summary>
		/// 按钮。
		/// </summary>
		public UIButton cellButton
		{
			// Lazy lookup by Name_CellButton under Root. The result is kept once non-null; while
			// it stays null, every access repeats the search.
			get
			{
				if (_cellButton == null)
				{
					GlobalFunction.FetchComponent<UIButton>(this.Root, ref _cellButton, UI_Inventory.Name_CellButton);
				}
				return _cellButton;
			}
		}

		/// <summary>
		/// 按钮缩放。
		/// </summary>
		public UIButtonScale cellButtonScale
		{
			// Searched on the button's own object with no name, unlike the named lookups under
			// Root.
			get
			{
				if (_cellButtonScale == null)
				{
					GlobalFunction.FetchComponent<UIButtonScale>(this.cellButton.gameObject, ref _cellButtonScale);
				}
				return _cellButtonScale;
			}
		}

		/// <summary>
		/// 按钮缩放偏移。
		/// </summary>
		public UIButtonOffset cellButtonOffset
		{
			// Same nameless lookup on the button's object, for the offset component.
			get
			{
				if (_cellButtonOffset == null)
				{
					GlobalFunction.FetchComponent<UIButtonOffset>(this.cellButton.gameObject, ref _cellButtonOffset);
				}
				return _cellButtonOffset;
			}
		}

		/// <summary>
		/// 按钮声音。
		/// </summary>
		public UIButtonSound cellButtonSound
		{
			// Same nameless lookup, for the sound component.
			get
			{
				if (_cellButtonSound == null)
				{
					GlobalFunction.FetchComponent<UIButtonSound>(this.cellButton.gameObject, ref _cellButtonSound);
				}
				return _cellButtonSound;
			}
		}

		/// <summary>
		/// 按钮事件。
		/// </summary>
		public UIButtonDelegate cellButtonDelegate
		{
			// Found on the button's object. The constructor reads this property, so the first
			// lookup happens during construction.
			get
			{
				if (_celleButtonDelegate == null)
				{
					GlobalFunction.FetchComponent<UIButtonDelegate>(this.cellButton.gameObject, ref _celleButtonDelegate);
				}
				return _celleButtonDelegate;
			}
		}

		/// <summary>
		/// 按钮背景。
		/// </summary>
		public UISprite cellButtonBG
		{
			// Searched under the button's object, not under Root, using the name copied from the
			// template in Init.
			get
			{
				if (_cellButtonBG == null)
				{
					GlobalFunction.FetchComponent<UISprite>(this.cellButton.gameObject, ref _cellButtonBG, UI_Inventory.Name_CellButtonBG);
				}
				return _cellButtonBG;
			}
		}

		/// <summary>
		/// 图标。
		/// </summary>
		public UISprite itemIcon
		{
			// Icon found under Root by Name_ItemIcon. OnClickCell recolours it on deselection for
			// most item kinds.
			get
			{
				if (_itemIcon == null)
				{
					GlobalFunction.FetchComponent<UISprite>(this.Root, ref _itemIcon, UI_Inventory.Name_ItemIcon);
				}
				return _itemIcon;
			}
		}

		/// <summary>
		/// 名称。
		/// </summary>
		public UILabel itemName
		{
			// Name label found under Root by Name_ItemName.
			get
			{
				if (_itemName == null)
				{
					GlobalFunction.FetchComponent<UILabel>(this.Root, ref _itemName, UI_Inventory.Name_ItemName);
				}
				return _itemName;
			}
		}

		/// <summary>
		/// 数量。
		/// </summary>
		public UILabel itemNums
		{
			// Count label found under Root by Name_ItemNums.
			get
			{
				if (_itemNums == null)
				{
					GlobalFunction.FetchComponent<UILabel>(this.Root, ref _itemNums, UI_Inventory.Name_ItemNums);
				}
				return _itemNums;
			}
		}

		/// <summary>
		/// 数量背景。
		/// </summary>
		public UISprite itemNumsB
		{
			// Count background found under Root by Name_ItemNumsB.
			get
			{
				if (_itemNumsB == null)
				{
					GlobalFunction.FetchComponent<UISprite>(this.Root, ref _itemNumsB, UI_Inventory.Name_ItemNumsB);
				}
				return _itemNumsB;
			}
		}

		/// <summary>
		/// 名称。
		/// </summary>
		public virtual string Name
		{
			// Plain auto-properties, virtual so a subclass can back them with its own data.
			get;
			set;
		}

		/// <summary>
		/// 数量。
		/// </summary>
		public virtual int Quantity
		{
			// Virtual auto-property for the quantity, with no range check here.
			get;
			set;
		}

		/// <summary>
		/// 详细。
		/// </summary>
		public virtual string Description
		{
			// OnClickCell shows this text, or an empty string when it is null.
			get;
			set;
		}

		#endregion

		#region Methods

		/// <summary>
		/// 响应点击。
		/// 使用时，请重载实现。
		/// </summary>
		/// <param name="sender">事件发起者。</param>
		/// <param name="e">参数。</param>
		protected virtual void OnCellClick(object sender, object e)
		{
			// The event is null when nothing subscribed, for example when the constructor got a
			// null clickProc. The cell passes itself, so one handler can serve every cell.
			if (CellClick != null)
				CellClick(this);
		}

		#region Events

		/// <summary>
		/// 单元格被点击事件。
		/// </summary>
		public event CellEventHandler CellClick;

		#endregion

		#endregion
	}


	/// <summary>
	/// 点击选择的Cell。
	/// </summary>
	/// <param name="cell"></param>
	protected virtual void OnClickCell(__Cell cell)
	{
		// Only NullReferenceException is caught, so any other exception leaves this method.
		try
		{
			// Undo the previous selection before marking the new one. On the first click there is
			// none, so this block is skipped.
			if (_selectedCell != null)
			{
				_selectedCell.cellButtonBG.color = _selectedCell.baseColor;
                // The item table is queried on every click. When the item's species is X65Metal,
                // the icon's colour is left as it is; for every other species it returns to
                // baseColor.
                if (Main.TableManager.GetItemData(_selectedCell.ItemID).Species != (byte)FWItemManager.FWItemType.ItemType_X65Metal)
                {
                    _selectedCell.itemIcon.color = _selectedCell.baseColor;
                }
			}
			// Example: clicking cell A shows A's text. Clicking cell B then restores A's
			// background, and its icon for most species, to A.baseColor, shows B's text and paints
			// B's background with SelectedColor.
			this.Description.text = cell.Description ?? string.Empty;
			// Kept in step with the label, so subclasses can read the current text without
			// touching the label.
			CurItemDesr = this.Description.text;
			// If the same cell is clicked twice, its colours are first restored here and then
			// highlighted again, so it stays selected.
			_selectedCell = cell;
			// Only the background takes the selected colour; the icon keeps its own.
			cell.cellButtonBG.color = SelectedColor;
		}
		catch (NullReferenceException e)
		{
			Debug.LogException(e);
		}
	}

	#region TYPEID(@char, .cs, { @type-name }, { @property })
	/// <summary>
	/// Builds a child name from an index, for example 3 gives "Cell3". Virtual, so a subclass can
	/// change the pattern.
	/// </summary>
	protected virtual string ToCellName(int index)
	{
		return string.Format("Cell{0}", index);
	}

	/// <summary>
	/// Matches the (sender, e) signature of OnClick_Event, which is why Init can assign it to both
	/// close delegates. The same id goes to CloseGameUI and ClearResChgObjList, the latter with
	/// false, before the menu's mail state is refreshed.
	/// </summary>
	public virtual void OnCloseClick(object sender, object e)
	{
		Main.UIManager.CloseGameUI(12);
		Main.UIManager.ClearResChgObjList(12, false);
        GlobalFunction.RefreshMenulistNewMail();
	}

	/// <summary>
	/// The base opens the screen first. The resource labels are then reloaded and the list for the
	/// same id is cleared with true, where closing passes false.
	/// </summary>
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);

		LoadPlayerResources();
		Main.UIManager.ClearResChgObjList(12, true);
	}

	/// <summary>
	/// In the ReStartGame status the base close runs without the animation player; in every other
	/// status the given player is passed through.
	/// </summary>
	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		if (Main.GameStatus == EGameStatus.ReStartGame)
			base.Close();
		else
			base.Close(AniPlayer);
	}

	#endregion

	#endregion

	#region Fields

	/// <summary>
	/// 滚动容器。
	/// Cell所在的容器。
	/// </summary>
	public UIPanel ListPanel;
    /// <summary>
    /// Draggable component found on the ListPanel object, bound alongside the panel.
    /// </summary>
    public UIDraggablePanel ListPanelDraggable;

    /// <summary>
	/// Cell布局。
	/// </summary>
	public UIGrid ListGrid;

	/// <summary>
	/// 拖拽容器。
	/// 注意上下边边缘不能在视野之内，现在UIPanel的初始状态下，必须保证UIDragPanelContents完全超出UIPanel。
	/// </summary>
	public UIDragPanelContents DragBox;

	/// <summary>
	/// 单元格。
	/// </summary>
	public UIDragPanelContents CellDragPanelContents;

	/// <summary>
	/// 单元格按钮。
	/// </summary>
	public UIButton CellButton;

	/// <summary>
	/// 单元格按钮缩放。
	/// </summary>
	public UIButtonScale CellButtonScale;

	/// <summary>
	/// 单元格按钮缩放偏移。
	/// </summary>
	public UIButtonOffset CellButtonOffset;

	/// <summary>
	/// 单元格按钮声音。
	/// </summary>
	public UIButtonSound CellButtonSound;

	/// <summary>
	/// 单元格按钮Message事件。
	/// </summary>
	public UIButtonDelegate CellButtonDelegate;

	/// <summary>
	/// 单元格按钮背景。
	/// </summary>
	public UISprite CellButtonBG;

	/// <summary>
	/// 单元格物品图标。
	/// </summary>
	public UISprite ItemIcon;

	/// <summary>
	/// 单元格物品名称。
	/// </summary>
	public UILabel ItemName;

	/// <summary>
	/// 单元格物品数量。
	/// </summary>
	public UILabel ItemNums;

	/// <summary>
	/// 单元格物品数量背景。
	/// </summary>
	public UISprite ItemNumsB;

	/// <summary>
	/// 相关窗口。
	/// </summary>
	public UIPanel WindowPanel;

	/// <summary>
	/// 关闭按钮。
	/// </summary>
	public UIButton BackButton;

	/// <summary>
	/// 关闭按钮缩放。
	/// </summary>
	public UIButtonScale BackButtonScale;

	/// <summary>
	/// 关闭按钮缩放偏移。
	/// </summary>
	public UIButtonOffset BackButtonOffset;

	/// <summary>
	/// 关闭按钮声音。
	/// </summary>
	public UIButtonSound BackButtonSound;

	/// <summary>
	/// 关闭按钮Message事件。
	/// </summary>
	public UIButtonDelegate BackButtonDelegate;

	/// <summary>
	/// 关闭按钮背景。
	/// </summary>
	public UISprite BackButtonBG;

	/// <summary>
	/// 详细信息。
	/// </summary>
	public UILabel Description;

	/// <summary>
	/// 单元格底板。
	/// </summary>
	public UISprite DescriptionBG;

	/// <summary>
	/// 空列表指示。
	/// </summary>
	public UILabel EmptyHint;

	/// <summary>
	/// 窗口底板。
	/// </summary>
	public UISprite PanelBase;

	/// <summary>
	/// 食物图标。
	/// </summary>
	public UISprite FoodIcon;

	/// <summary>
	/// 食物数量。
	/// </summary>
	public UILabel FoodNumber;

	/// <summary>
	/// 钻头图标。
	/// </summary>
	public UISprite RubyIcon;

	/// <summary>
	/// 钻头数量。
	/// </summary>
	public UILabel RubyNumber;

	/// <summary>
	/// 石料图标。
	/// </summary>
	public UISprite StoneIcon;

	/// <summary>
	/// 石料数量。
	/// </summary>
	public UILabel StoneNumber;

	/// <summary>
	/// Label and sprite bound from the names ending in ResChgObj; nothing in this class reads them.
	/// </summary>
	public UILabel Lbl_ResChgObj;

	public UISprite Sprite_ResChgObj;

	/// <summary>
	/// Screen title label, filled by Init.
	/// </summary>
	public UILabel Lbl_Title;

	public UISprite SSprite_Title;

	public UISlicedSprite SSprite_TabBG;

	/// <summary>
	/// Tab fields come in groups of six per tab, and StartComponentLinks fills them by name.
	/// </summary>
	public UIButton Btn_Tab1;

	/// <summary>
	/// Click delegate of the first tab; this class attaches no handler to it.
	/// </summary>
	public UIButtonDelegate Btn_Tab1_Delegate;

	public UISprite Btn_Tab1_BG;

	public UILabel Btn_Tab1_Label;

	public UILabel Btn_Tab1_MailLabel;

	public UISprite Btn_Tab1_MailBG;

	public UIButton Btn_Tab2;

	public UIButtonDelegate Btn_Tab2_Delegate;

	public UISprite Btn_Tab2_BG;

	public UILabel Btn_Tab2_Label;

	public UILabel Btn_Tab2_MailLabel;

	public UISprite Btn_Tab2_MailBG;

	public UIButton Btn_Tab3;

	public UIButtonDelegate Btn_Tab3_Delegate;

	public UISprite Btn_Tab3_BG;

	public UILabel Btn_Tab3_Label;

	public UILabel Btn_Tab3_MailLabel;

	public UISprite Btn_Tab3_MailBG;

	public UIButton Btn_Tab4;

	public UIButtonDelegate Btn_Tab4_Delegate;

	public UISprite Btn_Tab4_BG;

	public UILabel Btn_Tab4_Label;

	public UILabel Btn_Tab4_MailLabel;

	public UISprite Btn_Tab4_MailBG;

	public UIButton Btn_Tab5;

	public UIButtonDelegate Btn_Tab5_Delegate;

	public UISprite Btn_Tab5_BG;

	public UILabel Btn_Tab5_Label;

	public UILabel Btn_Tab5_MailLabel;

	public UISprite Btn_Tab5_MailBG;

	public UIPanel Pnl_Equipment;

	public UIButton Btn_AllType;

	public UIButtonDelegate Btn_AllType_Delegate;

	public UISprite Btn_AllType_BG;

	public UILabel Btn_AllType_Label;

	public UIPanel Pnl_EquipList;

	public UIDraggablePanel Pnl_EquipListDraggable;

	public UIGrid Grid_EquipList;

	public UIDragPanelContents CellBtn_EquipDragPanelContents;

	public UIButton Btn_Equip;
    /// <summary>
    /// Animation component on the equipment cell button, of the type Open and Close accept.
    /// </summary>
    public UIButtonPlayAnimation Btn_Equip_AniPlayer;
	/// <summary>
	/// Click delegate of the equipment cell button.
	/// </summary>
	public UIButtonDelegate Btn_EquipDelegate;

	public UISprite Sprite_EquipIconBG;

	public UISprite Sprite_EquipIconBG2;

	public UISprite Sprite_EquipIconBGCenter;

	public UISprite Sprite_EquipIcon;

	public UILabel Lbl_EquipNum;

	public UILabel Lbl_QuestionMark;

	public UISprite Sprite_EquipItemStar1;

	public UISprite Sprite_EquipItemStar2;

	public UISprite Sprite_EquipItemStar3;

	public UISprite Sprite_EquipItemRedMarkBG;

	public UILabel Lbl_RedMark;

	public UIButton Btn_SwordType;

	public UISprite Btn_ST_BG;
    /// <summary>
    /// Scale tween on the sword filter button; each job-type button has a tween field beside its
    /// delegate.
    /// </summary>
    public TweenScale Btn_SwordTypeTweenScale;
	/// <summary>
	/// Click delegate of the sword filter button.
	/// </summary>
	public UIButtonDelegate Btn_SwordTypeDelegate;

	public UILabel Lbl_ST_MailLabel;

	public UISprite Sprite_ST_MailBG;

	public UIButton Btn_RiderType;

	public UISprite Btn_RT_BG;
    public TweenScale Btn_RiderTypeTweenScale;
	public UIButtonDelegate Btn_RiderTypeDelegate;

	public UILabel Lbl_RT_MailLabel;

	public UISprite Sprite_RT_MailBG;

	public UIButton Btn_ArcherType;

	public UISprite Btn_AT_BG;
    public TweenScale Btn_ArcherTypeTweenScale;
	public UIButtonDelegate Btn_ArcherTypeDelegate;

	public UILabel Lbl_AT_MailLabel;

	public UISprite Sprite_AT_MailBG;

	public UIButton Btn_MagiciantType;

	public UISprite Btn_MT_BG;
    public TweenScale Btn_MagiciantTypeTweenScale;
	public UIButtonDelegate Btn_MagiciantTypeDelegate;

	public UILabel Lbl_MT_MailLabel;

	public UISprite Sprite_MT_MailBG;

	public UIButton Btn_LancerType;

	public UISprite Btn_LT_BG;
    public TweenScale Btn_LancerTypeTweenScale;
	public UIButtonDelegate Btn_LancerTypeDelegate;

	public UILabel Lbl_LT_MailLabel;

	public UISprite Sprite_LT_MailBG;

	public UIButton Btn_SapperType;

	public UISprite Btn_SaT_BG;
    public TweenScale Btn_SapperTypeTweenScale;
	public UIButtonDelegate Btn_SapperTypeDelegate;

	public UILabel Lbl_SaT_MailLabel;

	public UISprite Sprite_SaT_MailBG;

	public UIButton Btn_BomberType;

	public UISprite Btn_BT_BG;
    public TweenScale Btn_BomberTypeTweenScale;
	public UIButtonDelegate Btn_BomberTypeDelegate;

	public UILabel Lbl_BT_MailLabel;

	public UISprite Sprite_BT_MailBG;

	public UIButton Btn_LegendType;

	public UISprite Btn_LeT_BG;
    public TweenScale Btn_LegendTypeTweenScale;
	public UIButtonDelegate Btn_LegendTypeDelegate;

	public UILabel Lbl_LeT_MailLabel;

	public UISprite Sprite_LeT_MailBG;

	/// <summary>
	/// Label bound to Lbl_AllEquipNums.
	/// </summary>
	public UILabel Lbl_AllEquipNums;

	public UISprite Btn_JobTypeBG;

	public UIButton Btn_Merge;

	/// <summary>
	/// Scale component of the merge button.
	/// </summary>
	public UIButtonScale Btn_Merge_Scale;

	/// <summary>
	/// Click delegate of the merge button, left for subclasses to wire.
	/// </summary>
	public UIButtonDelegate Btn_Merge_Delegate;

	public UILabel Lbl_BtnMerge;

	public UISprite Sprite_BtnMergeBG;

	public UIButton Btn_Source;

	public UIButtonScale Btn_Source_Scale;

	public UIButtonDelegate Btn_Source_Delegate;

	public UILabel Lbl_BtnSource;

	public UISprite Sprite_BtnSourceBG;

	public UIButton Btn_Compose;

	public UIButtonScale Btn_Compose_Scale;

	public UIButtonDelegate Btn_Compose_Delegate;

	public UILabel Lbl_BtnCompose;

	public UISprite Sprite_BtnComposeBG;

	public UIButton Btn_Wear;

	/// <summary>
	/// Click delegate of the wear button.
	/// </summary>
	public UIButtonDelegate Btn_Wear_Delegate;

	public UILabel Lbl_BtnWear;

	public UILabel Lbl_EquipName;

	public UILabel Lbl_EquipDropFrom;

	public UISprite Sprite_EquUi_PlusArmor1;

	public UISprite Sprite_EquUi_PlusArmor2;

	public UISprite Sprite_EquUi_PlusArmor3;

	public UISprite Sprite_EquUi_PlusArmor4;

	public UISprite Sprite_EquUi_PA_Arrow1;

	public UISprite Sprite_EquUi_PA_Arrow2;

	public UILabel Lbl_EquipUi_PlusArmor1;

	public UILabel Lbl_EquipUi_PlusArmor2;

	public UILabel Lbl_EquipUi_PlusArmorDesr;

	public UILabel Lbl_MergeTip;

	public UIPanel Pnl_MergeMark;

	public UISprite Sprite_EquUi_Mark;

	public UIPanel Pnl_Summon;

	public UIPanel Pnl_SummonList;

	/// <summary>
	/// Draggable component of the summon list panel.
	/// </summary>
	public UIDraggablePanel Pnl_SummonListDraggable;

	public UIGrid Grid_SummonList;

	public UIDragPanelContents CellBtnSummonDragPanelContents;

	public UIButton Btn_Summon;

	public UIButtonDelegate Btn_SummonDelegate;

	public UISprite Sprite_SummonIconBG;

	public UISprite Sprite_SummonIconBGCenter;

	public UISprite Sprite_SummonIcon;

	public UISprite Sprite_SummonItemStar1;

	public UISprite Sprite_SummonItemStar2;

	public UISprite Sprite_SummonItemStar3;

	public UIButton Btn_SendSummon;

	public UIButtonDelegate Btn_SendSummon_Delegate;

	public UILabel Lbl_BtnSendSummon;

	public UISprite Sprite_BtnSendSummonBG;

	public UISprite Sprite_SummonCost;

	/// <summary>
	/// No case in StartComponentLinks binds this panel, so it holds only what the scene assigns.
	/// </summary>
	public UIPanel RightArrow;

	public UISlicedSprite RightArrowBG;

	/// <summary>
	/// Like RightArrow, this panel is not bound by name.
	/// </summary>
	public UIPanel LeftArrow;

	public UISlicedSprite LeftArrowBG;

	public UILabel Lbl_SBI_Name;

	public UILabel Lbl_SBI_Desr;

	public UILabel Lbl_SBI_PlusAT1;

	public UILabel Lbl_SBI_PlusAT2;

	public UISprite Sprite_SBI_PlusArrow1;

	public UISprite Sprite_SBI_PlusArrow2;

	public UISprite Sprite_SBI_PlusAT1;

	public UISprite Sprite_SBI_PlusAT2;

	public UISprite Sprite_SBI_PlusAT3;

	public UISprite Sprite_SBI_PlusAT4;

	public UISprite Sprite_SBI_Icon;

	public UISprite Sprite_SBI_IconBG;

	public UISprite Sprite_SBI_IconBGCenter;

	public UISprite Sprite_SBI_Star1;

	public UISprite Sprite_SBI_Star2;

	public UISprite Sprite_SBI_Star3;

	public UILabel Lbl_SMI1_Name;

	public UILabel Lbl_SMI1_Num;

	public UISprite Sprite_SMI1_Icon;

	/// <summary>
	/// Click delegate found on the first material icon's own object.
	/// </summary>
	public UIButtonDelegate Sprite_SMI1_IconDelegate;

	public UISprite Sprite_SMI1_IconBG;

	public UISprite Sprite_SMI1_IconBGCenter;

	public UISprite Sprite_SMI1_Star1;

	public UISprite Sprite_SMI1_Star2;

	public UISprite Sprite_SMI1_Star3;

	public UILabel Lbl_SMI2_Name;

	public UILabel Lbl_SMI2_Num;

	public UISprite Sprite_SMI2_Icon;

	public UIButtonDelegate Sprite_SMI2_IconDelegate;

	public UISprite Sprite_SMI2_IconBG;

	public UISprite Sprite_SMI2_IconBGCenter;

	public UISprite Sprite_SMI2_Star1;

	public UISprite Sprite_SMI2_Star2;

	public UISprite Sprite_SMI2_Star3;

	public UILabel Lbl_SMI3_Name;

	public UILabel Lbl_SMI3_Num;

	public UISprite Sprite_SMI3_Icon;

	public UIButtonDelegate Sprite_SMI3_IconDelegate;

	public UISprite Sprite_SMI3_IconBG;

	public UISprite Sprite_SMI3_IconBGCenter;

	public UISprite Sprite_SMI3_Star1;

	public UISprite Sprite_SMI3_Star2;

	public UISprite Sprite_SMI3_Star3;

	public UILabel Lbl_SMI4_Name;

	public UILabel Lbl_SMI4_Num;

	public UISprite Sprite_SMI4_Icon;

	public UIButtonDelegate Sprite_SMI4_IconDelegate;

	public UISprite Sprite_SMI4_IconBG;

	public UISprite Sprite_SMI4_IconBGCenter;

	public UISprite Sprite_SMI4_Star1;

	public UISprite Sprite_SMI4_Star2;

	public UISprite Sprite_SMI4_Star3;

	public UILabel Lbl_SMI5_Name;

	public UILabel Lbl_SMI5_Num;

	public UISprite Sprite_SMI5_Icon;

	public UIButtonDelegate Sprite_SMI5_IconDelegate;

	public UISprite Sprite_SMI5_IconBG;

	public UISprite Sprite_SMI5_IconBGCenter;

	public UISprite Sprite_SMI5_Star1;

	public UISprite Sprite_SMI5_Star2;

	public UISprite Sprite_SMI5_Star3;

	public UILabel Lbl_SMI6_Name;

	public UILabel Lbl_SMI6_Num;

	public UISprite Sprite_SMI6_Icon;

	public UIButtonDelegate Sprite_SMI6_IconDelegate;

	public UISprite Sprite_SMI6_IconBG;

	public UISprite Sprite_SMI6_IconBGCenter;

	public UISprite Sprite_SMI6_Star1;

	public UISprite Sprite_SMI6_Star2;

	public UISprite Sprite_SMI6_Star3;

	public UILabel Lbl_SummonDesr;
	/// <summary>
	/// Delegate on the SSprite_BBG object; Init points it at OnCloseClick.
	/// </summary>
	public UIButtonDelegate SSprite_BBG_Delegate;

	/// <summary>
	/// 按钮名称。
	/// </summary>
	protected static string Name_CellButton;

	/// <summary>
	/// 按钮名称。
	/// </summary>
	protected static string Name_CellButtonBG;

	/// <summary>
	/// 图标名称。
	/// </summary>
	protected static string Name_ItemIcon;

	/// <summary>
	/// 名称名称。
	/// </summary>
	protected static string Name_ItemName;

	/// <summary>
	/// 数量名称。
	/// </summary>
	protected static string Name_ItemNums;

	/// <summary>
	/// 数量背景名称。
	/// </summary>
	protected static string Name_ItemNumsB;

	/// <summary>
	/// 正常颜色。
	/// </summary>
	protected static Color DefaultColor;

	/// <summary>
	/// 选中颜色。
	/// </summary>
	protected static Color SelectedColor;

	/// <summary>
	/// 当前选择物品。
	/// </summary>
	private __Cell _selectedCell;

	#endregion
}
