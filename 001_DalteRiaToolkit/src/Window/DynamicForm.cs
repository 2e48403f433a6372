using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Utils related to dynamic forms.
	/// </summary>
	public class DynamicForm
	{
		private const int DEF_CTL_HEIGHT =	14;
		private const int HORZ_MARGE_SPACE =	4;
		private const int VERT_MARGE_SPACE =	4;
		private const int BUTTON_BITMAP_SIZE =	12;

		/// <summary>
		/// Creation parameters.
		/// </summary>
		public enum OptionE
		{
			OPT_NONE =					0x00000000,
			OPT_ONLY_MAIN_TBL_FIELD =	0x00000001,			/// Consider only the main table fields.
			OPT_ALWAYS_SELECTABLE =		0x00000002,			/// The field controls are always selectable.
			OPT_NO_RADIO =				0x00000004,			/// For the field created according to the ctl_type property, do not use radio button but combo box.
			OPT_NO_CHECK =				0x00000008,			/// For the field created according to the ctl_type property, do not use check box but combo box.
			OPT_ADD_OPERATOR_COMBO =	0x00000010,			/// Adds a comparison operator combobox.
			OPT_ADD_BETWEEN_FIELD =		0x00000020,			/// Adds a control for the second value.
			OPT_NO_USER_FLAG_FIELD =	0x00000040,			/// Excludes the fields with the user flag set.
		}

		/// <summary>
		/// Translates a size in chracters to a size in pixels according to the font.
		/// </summary>
		/// <param name="gr"> an initialized Graphics. </param>
		/// <param name="x"> horizontal size in chracters. </param>
		/// <param name="font"> the font to use. </param>
		/// <returns> the size. </returns>
		private static int ToPixelX(Graphics gr, int x, Font font)
		{
			return (int) (gr.MeasureString("H", font).Width * x / 4f);
		}

		/// <summary>
		/// Translates a size in chracters to a size in pixels according to the font.
		/// </summary>
		/// <param name="gr"> an initialized Graphics. </param>
		/// <param name="y"> vertical size in chracters. </param>
		/// <param name="font"> the font to use. </param>
		/// <returns> the size. </returns>
		private static int ToPixelY(Graphics gr, int y, Font font)
		{
			return (int) (font.GetHeight(gr) * y / 8f);
		}

		/// <summary>
		/// Computes the maximum size in pixels of the prompts for a group.
		/// </summary>
		/// <param name="gr"> an initialized Graphics. </param>
		/// <param name="grp"> a group of a report. </param>
		/// <param name="font"> the font to use. </param>
		/// <returns> the size. </returns>
		private static int ComputeMaxPromptSizei(Graphics gr, Group grp, Font font)
		{
			int	iMaxPromptSize =	0, iSize;
			Field fld;

			foreach (Field fld0 in grp.Fields)
			{
				fld = fld0;
				iSize = (int) gr.MeasureString(fld.Prompt, font).Width;
				if (iSize > iMaxPromptSize)
					iMaxPromptSize = iSize;
			}
			return iMaxPromptSize;
		}

		/// <summary>
		/// Computes the maximum size in pixels of the labels of a choice list.
		/// </summary>
		/// <param name="gr"> an initialized Graphics. </param>
		/// <param name="choiceList"> a choice list. </param>
		/// <param name="font"> the font to use. </param>
		/// <param name="bCodeToo"> True if the corresponding code shall also been taken into account. </param>
		/// <returns> the size. </returns>
		private static int ComputeMaxChoiceSizei(Graphics gr, ChoiceList choiceList, Font font, bool bCodeToo)
		{
			int	iMaxChoiceSize =	0, iSize;
			int iChoiceCnt = choiceList.Count;
			string strCode, strDesc, strLabel;

			for (int i=0; i<iChoiceCnt; i++)
			{
				strCode = choiceList.GetCode(i);
				strDesc = choiceList.GetDesc(i);
				if (bCodeToo)
				{
					if (strDesc == null || strDesc.Length == 0)
						strLabel = strCode;
					else
						strLabel = strCode + "\t" + strDesc;
				}
				else
				{
					if (strDesc != null && strDesc.Length != 0)
						strLabel = strDesc;
					else
						strLabel = strCode;
				}

				iSize = (int) gr.MeasureString(strLabel, font).Width;
				if (iSize > iMaxChoiceSize)
					iMaxChoiceSize = iSize;
			}
			return iMaxChoiceSize;
		}

		/// <summary>
		/// Creates the field controls for group.
		/// </summary>
		/// <param name="ctl"> the container. </param>
		/// <param name="grp"> the group. </param>
		/// <param name="font"> the font to use. </param> 
		/// <param name="iMaxPromptSizeInChr"> the maximum size in character of the prompt. </param>
		/// <param name="iMaxFieldSizeInChr"> the maximum size in character of the field. </param>
		/// <param name="iComboBoxWidthInChr"> the width of the comparison operator combo box. </param>
		/// <param name="iSpaceAfterComboInChr"> the space after the comparison operator combo box. </param>
		/// <param name="eOption"> option flags. </param>
		public static void CreateGroupFields(Control ctl, Group grp, Font font, int iMaxPromptSizeInChr, int iMaxFieldSizeInChr, int iComboBoxWidthInChr, 
											int iSpaceAfterComboInChr, OptionE eOption,
											out int iMaxXPos, out ComboBox[] arrComboBox, out DalteRiaStat[] arrStat, out DalteRiaField[] arrField, out DalteRiaField[] arrBetweenField)
		{
			if (font == null)
				font = ctl.Font;

			ArrayList	arrComboCtl =		new ArrayList(grp.Fields.Count);
			ArrayList	arrStatCtl =		new ArrayList(grp.Fields.Count);
			ArrayList	arrFieldCtl =		new ArrayList(grp.Fields.Count);
			ArrayList	arrBetweenFieldCtl =		new ArrayList(grp.Fields.Count);
			int iMaxPromptSize, iMaxPromptSizeNC, iHorzMarge, iVertMarge;
			int iMaxComboBoxWidth, iComboBoxSpace;
			int iMaxFieldSize, iHalfMaxFieldSize, iTotalFieldHeight;
			int iPosX, iPosY, iBetweenPosX, iFieldHeight, iFieldWidth;
			int iPosNextY;
			int iBmpBitSize;
			Graphics gr = ctl.CreateGraphics();
			iHorzMarge = ToPixelX(gr, HORZ_MARGE_SPACE, font);
			iVertMarge = ToPixelY(gr, VERT_MARGE_SPACE, font);
			iMaxPromptSizeNC = (int) gr.MeasureString("M".PadRight(iMaxPromptSizeInChr, 'M'), font).Width;
			iMaxPromptSize = ComputeMaxPromptSizei(gr, grp, font);
			iMaxComboBoxWidth = (int) gr.MeasureString("M".PadRight(iComboBoxWidthInChr, 'M'), font).Width;
			iComboBoxSpace = (int) gr.MeasureString("M".PadRight(iSpaceAfterComboInChr, 'M'), font).Width;
			if (iMaxPromptSize > iMaxPromptSizeNC)
				iMaxPromptSize = iMaxPromptSizeNC;
			iMaxFieldSize = (int) gr.MeasureString("M".PadRight(iMaxFieldSizeInChr, 'M'), font).Width;
			iHalfMaxFieldSize = iMaxFieldSize/2 - 1;
			iTotalFieldHeight = ToPixelY(gr, DEF_CTL_HEIGHT, font);

			iPosX = iHorzMarge;
			iBetweenPosX = iPosX + iMaxPromptSize + iHorzMarge;
			iPosY = iVertMarge;
			iBmpBitSize = ToPixelX(gr, BUTTON_BITMAP_SIZE, font);
			iMaxXPos = iBetweenPosX + iMaxComboBoxWidth + iComboBoxSpace + iMaxFieldSize;

			iPosNextY = iPosY;
			foreach (Field fld in grp.Fields)
			{
				bool bIsBetweenField = (fld.Name[0] == '_');
				if ((fld.IsVisible || (((int) eOption & (int) OptionE.OPT_ADD_BETWEEN_FIELD) != 0 && bIsBetweenField)) &&
					((fld.IsDatabaseLinked || ((int) eOption & (int) OptionE.OPT_ONLY_MAIN_TBL_FIELD) == 0) &&
					 (!fld.IsUserFlagOn || ((int) eOption & (int) OptionE.OPT_NO_USER_FLAG_FIELD) == 0)))
				{
					CtlType eCtlType = fld.ControlType;
					switch (eCtlType)
					{
					case CtlType.PPCT_CHECK:
						if (((int) eOption & (int) OptionE.OPT_NO_CHECK) != 0)
							eCtlType = CtlType.PPCT_COMBO_BOX;				// no check-box -> change to combo-box
						break;
					case CtlType.PPCT_RADIO:
						if (((int) eOption & (int) OptionE.OPT_NO_RADIO) != 0)
							eCtlType = CtlType.PPCT_LIST_BOX;			// no radio-button -> change to list box
						break;
					case CtlType.PPCT_TEXT_BOX:
						if (fld.ChoiceList.Count > 0)
							eCtlType = CtlType.PPCT_COMBO_BOX;			// force static choice list -> change to combo-box
						break;
					}

					int iFieldWidthNC = 0;
					switch (eCtlType)
					{
					case CtlType.PPCT_RADIO:
					case CtlType.PPCT_CHECK:
						iFieldWidthNC = ComputeMaxChoiceSizei(gr, fld.ChoiceList, font, false) + iBmpBitSize;
						iFieldHeight = (iTotalFieldHeight + iVertMarge) * fld.ChoiceList.Count - iVertMarge;
						break;
					case CtlType.PPCT_LIST_BOX:
						iFieldWidthNC = ComputeMaxChoiceSizei(gr, fld.ChoiceList, font, true) + iBmpBitSize;
						iFieldHeight = (iTotalFieldHeight + iVertMarge) * 4 - iVertMarge;
						break;
					case CtlType.PPCT_COMBO_BOX:
						iFieldWidthNC = ComputeMaxChoiceSizei(gr, fld.ChoiceList, font, true) + iBmpBitSize;
						iFieldHeight = iTotalFieldHeight;
						break;
					case CtlType.PPCT_SLIDER:
					case CtlType.PPCT_CALENDAR:
					case CtlType.PPCT_UPDOWN:
					case CtlType.PPCT_PROGRESS:
						iFieldHeight = iTotalFieldHeight;
						break;
					default:
						eCtlType = CtlType.PPCT_TEXT_BOX;
						if (fld.Type == FieldType.PPFT_THICK_STRING)
							iFieldHeight = (iTotalFieldHeight + iVertMarge) * 4 - iVertMarge;
						else
							iFieldHeight = iTotalFieldHeight;
						break;
					}
					if (iFieldWidthNC == 0)
					{
						// choice list empty -> use maximum field size
						int iMaxFieldSizeNC = (fld.MaxSize < iMaxFieldSizeInChr) ? fld.MaxSize : iMaxFieldSizeInChr;
						iFieldWidthNC = (int) gr.MeasureString("M".PadRight(iMaxFieldSizeNC, 'M'), font).Width;
					}

					if (bIsBetweenField)
					{
						if (iFieldWidthNC > iHalfMaxFieldSize)
							iFieldWidthNC = iHalfMaxFieldSize;
						iFieldWidth = iBetweenPosX + 2;
						if (((int) eOption & (int) OptionE.OPT_ADD_OPERATOR_COMBO) != 0)
							iFieldWidth += iMaxComboBoxWidth + iComboBoxSpace + iFieldWidthNC;
					}
					else
					{
						if (iFieldWidthNC > iMaxFieldSize)
							iFieldWidthNC = iMaxFieldSize;

						// Create a static field for the field prompt
						DalteRiaStat ctlStat = new DalteRiaStat();
						ctlStat.AtomName = "";
						ctlStat.AtomType = AtomType.PPA_AGGREGATE;
						ctlStat.BorderStyle = BorderStyle.None;
						ctlStat.ControlType = CtlType.PPCT_LABEL;
						ctlStat.FieldName = fld.Name;
						ctlStat.Font = font;
						ctlStat.ForeColor = Color.Black;
						ctlStat.GroupName = fld.Group.Name;
						ctlStat.Location = new System.Drawing.Point(iPosX, iPosNextY);
						ctlStat.Name = "sta" + fld.Name;
						ctlStat.Prefix = false;
						ctlStat.Size = new System.Drawing.Size(iMaxPromptSize, iTotalFieldHeight);
						ctlStat.TabIndex = 0;
						ctlStat.TabStop = false;
						ctlStat.TextAlign = HorizontalAlignment.Left;
						ctl.Controls.Add(ctlStat);
						arrStatCtl.Add(ctlStat);

						if (((int) eOption & (int) OptionE.OPT_ADD_OPERATOR_COMBO) != 0)
						{
							// Create toe comparison operator combo box
							ComboBox combo = new ComboBox();
							combo.Name = "combo" + fld.Name;
							combo.Location = new System.Drawing.Point(iBetweenPosX, iPosNextY);
							combo.Size = new System.Drawing.Size(iMaxComboBoxWidth, iFieldHeight);
							combo.TabIndex = fld.LogicalPos;
							combo.TabStop = true;
							iFieldWidth = iBetweenPosX + iMaxComboBoxWidth + iComboBoxSpace;
							arrComboCtl.Add(combo);
							ctl.Controls.Add(combo);
						}
						else
							iFieldWidth = iBetweenPosX;
					}

					// Create the field
					DalteRiaField ctlFld = new DalteRiaField();
					ctlFld.AutoHScroll = true;
					ctlFld.AutoVScroll = false;
					ctlFld.BackColor = SystemColors.Window;
					ctlFld.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
					ctlFld.ComboBoxStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					ctlFld.ControlType = eCtlType;
					ctlFld.FieldName = fld.Name;
					ctlFld.Font = font;
					ctlFld.ForeColor = SystemColors.Desktop;
					ctlFld.GroupName = fld.Group.Name;
					ctlFld.HideSelection = true;
					ctlFld.LeftText = false;
					ctlFld.Location = new System.Drawing.Point(iFieldWidth, bIsBetweenField ? iPosY : iPosNextY);
					ctlFld.Multiline = (fld.Type == FieldType.PPFT_THICK_STRING);
					ctlFld.Name = "fld" + fld.Name;
					ctlFld.Placement = Placement.PPP_DOCKED;
					ctlFld.ScrollBars = System.Windows.Forms.ScrollBars.None;
					ctlFld.Size = new System.Drawing.Size(iFieldWidthNC, iFieldHeight);
					ctlFld.TabIndex = fld.LogicalPos + 1;
					ctlFld.TabStop = true;
					ctlFld.TextAlign = HorizontalAlignment.Left;
					ctlFld.Visible = fld.IsVisible;
	                
					if (eCtlType == CtlType.PPCT_COMBO_BOX && fld.ControlType == CtlType.PPCT_TEXT_BOX)
						ctlFld.ComboBoxStyle = System.Windows.Forms.ComboBoxStyle.DropDown;		// modifiable combo box 

					ctl.Controls.Add(ctlFld);

					iPosY = iPosNextY;
					if (bIsBetweenField)
						arrBetweenFieldCtl.Add(ctlFld);
					else
					{
						arrFieldCtl.Add(ctlFld);
						iPosNextY += iFieldHeight + iVertMarge;
					}
				}
			}

			gr.Dispose();
			arrComboBox = (ComboBox[]) arrComboCtl.ToArray(typeof(ComboBox));
			arrStat = (DalteRiaStat[]) arrStatCtl.ToArray(typeof(DalteRiaStat));
			arrField = (DalteRiaField[]) arrFieldCtl.ToArray(typeof(DalteRiaField));
			arrBetweenField = (DalteRiaField[]) arrBetweenFieldCtl.ToArray(typeof(DalteRiaField));
		}

		/// <summary>
		/// Creates the field controls for group.
		/// </summary>
		/// <param name="ctl"> the container. </param>
		/// <param name="grp"> the group. </param>
		/// <param name="font"> the font to use. </param> 
		/// <param name="iMaxPromptSizeInChr"> the maximum size in character of the prompt. </param>
		/// <param name="iMaxFieldSizeInChr"> the maximum size in character of the field. </param>
		public static void CreateGroupFields(Control ctl, Group grp, Font font, int iMaxPromptSizeInChr, int iMaxFieldSizeInChr)
		{
			ComboBox[]	arrCtlCombo;
			DalteRiaStat[] arrCtlStat;
			DalteRiaField[] arrCtlFld, arrCtlBWFld;
			int iMaxXPos;

			CreateGroupFields(ctl, grp, font, iMaxPromptSizeInChr, iMaxFieldSizeInChr, 0, 0, OptionE.OPT_NONE, out iMaxXPos,
								out arrCtlCombo, out arrCtlStat, out arrCtlFld, out arrCtlBWFld);
		}
	}
}
