/*
 * Loads and saves the configuration document behind this editor form and keeps the item tree in
 * step with it. OpenTxmCfgFile reads a file through Open, takes the first entry of
 * WSDGlobals.gEditTxms as mTxm, then localizes it, fills every view and resets the change flags.
 * SaveTxmCfgFile writes mTxm back to mTxmFileName and refreshes the views. The dialog methods only
 * return a chosen path, or an empty string on cancel. ShowItems rebuilds twItems with each node's
 * Tag holding its WSD9Item or WSD9Variable, and both UpdateItems overloads walk those existing
 * nodes, so ShowItems must have run first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using TelsaVan;

namespace WSD9ConfigEditor
{
	//WinSD 配置编辑器类
	public partial class Editor : TelsaVan.ChildRibbonForm
	{
		#region 采集器操作相关
        /// <summary>
        /// Returns false and leaves mTxm and the views untouched when the file does not exist or
        /// Open reports failure.
        /// </summary>
        private bool OpenTxmCfgFile(string fullFileName)
        {
            //* 文件尾扩展名为 *.cfg *.mdb *.accdb *.sqlite *.s3db 以及 *.cfg.zip, *.mdb.zip *.accdb.zip
            // *.sqlite.zip *.s3db.zip
            // 文件也可以不带扩展名
            bool isOK = false;
            if (File.Exists(fullFileName))
            {
                isOK = this.Open(fullFileName);
                if (isOK)
                {
                    // The opened document is read back from the global list rather than from Open,
                    // and index 0 is assumed to hold it once Open succeeds.
                    mTxm = WSDGlobals.gEditTxms[0];

                    // Localization 
                    HandleConfigLocalization(mTxm);

                    // Update UI 
                    UpdateFormTitle(fullFileName);
                    CreateLangugesSplitbutton(mTxm);


                    ShowItems(mTxm);
                    ShowDimensions(mTxm);
                    ShowLists(mTxm);
                    ShowBauds(mTxm);

                    ShowDefaultProperty();

                    // Saving is enabled only after a document has loaded, because SaveTxmCfgFile
                    // dereferences mTxm.
                    this.saveButton.Enabled = true;

                    // Update flags
                    mTxm.Changed = false;
                    // Only the document and collection flags are reset here; each item's and
                    // variable's own Changed flag, which picks its tree icon, stays as loaded.
                    mTxm.Items.Changed = false;
                    mTxm.Dimensions.Changed = false;
                    mTxm.Lists.Changed = false;

                    isOK = true;
                }
            }
            return isOK;
        }
		

		/// <summary>
		/// 提示打开配置元素文档
		/// </summary>
		/// <returns></returns>
		public string ShowOpenDialog()
		{
			// *.Cfg, *.Cfg.Zip
			// *.Sqlite, *.Sqlite.Zip,
			// *.S3db, *.S3db.Zip
			// *.Mdb,
			// *.Accdb
			// *.Zip 同时按照上述较小到较大的扩展名查找
			OpenFileDialog fd = new OpenFileDialog();
			string ret = string.Empty;

			fd.Filter = GetText(HkeyTxmConfigFileFilter);
			fd.FilterIndex = 0;

			fd.Multiselect = false;

			fd.RestoreDirectory = false;

			fd.Title = GetText(HkeyOpenFDTitle);

			// 设置初始文件夹和文件
			if (File.Exists(mTxmFileName))
			{
				// File.Exists is false for an empty or unsaved name, so before any file is open
				// the dialog starts in WSD9Utility.WinSD9_CONFIGDIR.
				fd.InitialDirectory = Path.GetDirectoryName(mTxmFileName);
            }
            else
            {
                fd.InitialDirectory = WSD9Utility.WinSD9_CONFIGDIR;
            }

            // Callers must treat an empty result as a cancel.
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ret = fd.FileName;
            }
            else
            {
                ret = string.Empty;
            }
			fd.Dispose();

			// Lets pending window messages, such as repaints of the area the dialog covered, run
			// before the caller continues.
			Application.DoEvents();

			return ret;
        }




        /// <summary>
        /// 专门用于 保存配置元素文件的 【另存为】
        /// </summary>
        /// <returns></returns>
        public string ShowSaveDialog()
        {
            // *.Cfg, *.Cfg.Zip
            // *.Sqlite, *.Sqlite.Zip,
            // *.S3db, *.S3db.Zip
            // *.Sdf.Db4o
            // *.Mdb,
            // *.Accdb

            // *.Zip 同时按照上述较小到较大的扩展名查找
            SaveFileDialog fd = new SaveFileDialog();
            string ret = string.Empty;

            fd.Filter = GetText(HkeyTxmConfigFileFilter);
            fd.FilterIndex = 0;

            fd.RestoreDirectory = false;

            fd.Title = GetText(HkeySaveFDTitle);

            // Name and folder are taken straight from mTxmFileName, with no fallback folder as in
            // ShowOpenDialog.
            fd.FileName = Path.GetFileName(mTxmFileName);
            fd.InitialDirectory = Path.GetDirectoryName(mTxmFileName);
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ret = fd.FileName;
            }
            else
            {
                ret = string.Empty;
            }
            fd.Dispose();

            Application.DoEvents();

            // The chosen path is only returned and mTxmFileName is not changed here, so the title
            // keeps the current name until the caller stores the new path.
            UpdateFormTitle(this.mTxmFileName);

            return ret;
        }


        /// <summary>
        /// Same as the parameterless overload except that the suggested name and folder come from
        /// fileName; the title is still refreshed from mTxmFileName.
        /// </summary>
        public string ShowSaveDialog(string fileName)
        {
            // *.Cfg, *.Cfg.Zip
            // *.Sqlite, *.Sqlite.Zip,
            // *.S3db, *.S3db.Zip
            // *.Sdf.Db4o
            // *.Mdb,
            // *.Accdb

            // *.Zip 同时按照上述较小到较大的扩展名查找
            SaveFileDialog fd = new SaveFileDialog();
            string ret = string.Empty;

            fd.Filter = GetText(HkeyTxmConfigFileFilter);
            fd.FilterIndex = 0;

            fd.RestoreDirectory = false;

            fd.Title = GetText(HkeySaveFDTitle);

            fd.FileName = Path.GetFileName(fileName);
            fd.InitialDirectory = Path.GetDirectoryName(fileName);
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ret = fd.FileName;
            }
            else
            {
                ret = string.Empty;
            }
            fd.Dispose();

            Application.DoEvents();

            UpdateFormTitle(this.mTxmFileName);

            return ret;
        }

		

        private void SaveTxmCfgFile()
        {
            // If Save throws, the flag resets below never run, so the document still counts as
            // changed.
            this.mTxm.TxmDocument.Save(this.mTxmFileName);

            mTxm.Items.Changed = false;
            // UpdateItems redraws icons from each item's and variable's own Changed flag, not from
            // the collection flag just cleared.
            UpdateItems(mTxm);

            mTxm.Dimensions.Changed = false;
            UpdateDimensions(mTxm);

            mTxm.Lists.Changed = false;
            UpdateLists(mTxm);

            mTxm.Items.Changed = false;
            UpdateBauds(mTxm);

            mTxm.Changed = false;
        }
		#endregion

		/// <summary>
		/// Tabs 0 to 3 show the count of items, dimensions, lists or baud rates; for example tab 2
		/// with 7 lists formats HkeyTxtListCount with "7". Tab 4 hides the label, and any other
		/// index leaves it as it was.
		/// </summary>
		private void UpdatePropertyCount()
		{
			// With no document loaded the label is hidden whatever tab is selected.
			if (this.mTxm == null)
			{
				this.infoLabel.Visible = false;
				this.infoLabel.Text = string.Empty;
				return;
			}
			int seletedIndex = this.txmDockingTab.SelectedIndex;
			switch (seletedIndex)
			{
				case 0:
					this.infoLabel.Text = string.Format(GetText(HkeyTxtItemCount), this.mTxm.Items.Count.ToString());
					this.infoLabel.Visible = true;
					break;
				case 1:
					this.infoLabel.Text = string.Format(GetText(HkeyTxtDimCount), this.mTxm.Dimensions.Count.ToString());
					this.infoLabel.Visible = true;
					break;
				case 2:
					this.infoLabel.Text = string.Format(GetText(HkeyTxtListCount), this.mTxm.Lists.Count.ToString());
					this.infoLabel.Visible = true;
					break;
				case 3:
					this.infoLabel.Text = string.Format(GetText(HkeyTxtBaudCount), this.mTxm.BaudRates.Count.ToString());
					this.infoLabel.Visible = true;
					break;
				case 4:
					this.infoLabel.Text = string.Empty;
					this.infoLabel.Visible = false;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Refreshes only the icons of the nodes already in twItems: item nodes get image 5 when
		/// changed and 1 otherwise, variable children 6 or 2. It relies on ShowItems having tagged
		/// every top-level node with a WSD9Item and every child with a WSD9Variable, and returns
		/// true.
		/// </summary>
		private bool UpdateItems(IWSD9Transmitter txm)
		{
			this.twItems.BeginUpdate();
			int imageIndex;
			foreach (TreeNode node in this.twItems.Nodes)
			{
				if ((node.Tag as WSD9Item).Changed)
				{
					// 获取变量节点相关图像
					imageIndex = 5;
				}
				else
				{
					imageIndex = 1;
				}

				node.ImageIndex = imageIndex;
				node.SelectedImageIndex = imageIndex;
				foreach (TreeNode childNode in node.Nodes)
				{
					if ((childNode.Tag as WSD9Variable).Changed)
					{
						// 获取变量节点相关图像
						imageIndex = 6;
					}
					else
					{
						imageIndex = 2;
					}

					childNode.ImageIndex = imageIndex;
					childNode.SelectedImageIndex = imageIndex;
				}
			}
			this.twItems.EndUpdate();


			return true;
		}
        /// <summary>
        /// String.IndexOf with an empty string returns 0, so an empty filter shows every item.
        /// </summary>
        private bool ShowItems(IWSD9Transmitter txm)
        {
            return ShowItems(txm, string.Empty);
        }

        /// <summary>
        /// 根据 filterString 字符串显示元素
        /// </summary>
        /// <param name="txm"></param>
        /// <param name="filterString"></param>
        /// <returns></returns>
		private bool ShowItems(IWSD9Transmitter txm, string filterString)
		{
			bool rect = false;
			this.twItems.BeginUpdate();
            // The tree is rebuilt from scratch, inside BeginUpdate and EndUpdate so it is not
            // redrawn node by node.
            this.twItems.Nodes.Clear();
            TreeNode itemNode;
            TreeNode varNode;
            int imageIndex;

            // An item is kept when filterString occurs anywhere in its TitleForList, ignoring case
            // under the current culture; for example "temp" matches "Temperature". Variable titles
            // are not searched.
            foreach (var itemConfig in txm.Items)
            {
                // filter in title
                if (itemConfig.TitleForList.IndexOf(filterString, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    if (itemConfig.Changed)
                    {
                        // 获取变量节点相关图像
                        imageIndex = 5;
                    }
                    else
                    {
                        imageIndex = 1;
                    }


                    // Node text is the item ID followed by the title of Variables[0], so every
                    // listed item needs at least one variable; ItemID 12 with first title
                    // "Pressure" gives "12, Pressure".
                    string nodeText = string.Format("{0:D}, {1}", itemConfig.ItemID, GetVariableText(itemConfig, itemConfig.Variables[0], Editor.LocalizerProperties.Title));
                    itemNode = this.twItems.Nodes.Add(string.Empty, nodeText, imageIndex, imageIndex);
                    itemNode.Tag = itemConfig;
                    itemNode.Collapse();
                    foreach (var varConfig in itemConfig.Variables)
                    {
                        if (varConfig.Changed)
                        {
                            // 获取变量节点相关图像
                            imageIndex = 6;
                        }
                        else
                        {
                            imageIndex = 2;
                        }

                        // VarID 0 is the base variable and gets the fixed localized label instead
                        // of its own title.
                        if (varConfig.VarID == 0)
                        {
                            // Base 变量
                            varNode = itemNode.Nodes.Add(string.Empty, GetText(HkeyTxtBaseVariable), imageIndex, imageIndex);
                        }
                        else
                        {
                            string text = GetVariableText(itemConfig, varConfig, Editor.LocalizerProperties.Title);
                            varNode = itemNode.Nodes.Add(string.Empty, text, imageIndex, imageIndex);
                        }

                        // UpdateItems and the overload below find the variable through this Tag.
                        varNode.Tag = varConfig;
                    }
                }
			}

			// The first node is selected whenever anything is listed; with no items or no match
			// the method returns false.
			if (this.twItems.Nodes.Count > 0)
			{
				this.twItems.SelectedNode = this.twItems.Nodes[0];
				rect = true;
			}
			this.twItems.EndUpdate();

			return rect;
		}

		/// <summary>
		/// Rewrites texts of existing nodes whose item passes the same TitleForList filter, without
		/// adding, removing or re-icon'ing nodes, so it must use the filter ShowItems last used to
		/// cover the same nodes.
		/// </summary>
		private bool UpdateItems(IWSD9Transmitter txm, string filterString)
		{
			bool ret = false;

			this.twItems.BeginUpdate();
			foreach (TreeNode txmNode in twItems.Nodes)
			{
				WSD9Item itemConfig = txmNode.Tag as WSD9Item;
				if (itemConfig.TitleForList.IndexOf(filterString, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					if (itemConfig != null)
					{
                        string nodeText = string.Format("{0:D}, {1}", itemConfig.ItemID, GetVariableText(itemConfig, itemConfig.Variables[0], Editor.LocalizerProperties.Title));
						
						txmNode.Text = nodeText;
						foreach (TreeNode itemNode in txmNode.Nodes)
						{
							WSD9Variable varConfig = itemNode.Tag as WSD9Variable;
							if (varConfig != null)
							{
                                if (varConfig.VarID == 0)
                                {
                                    // Base 变量
                                    itemNode.Text = GetText(HkeyTxtBaseVariable);
                                }
                                else
                                {
                                    itemNode.Text = GetVariableText(itemConfig, varConfig, Editor.LocalizerProperties.Title);
                                }

								// For the selected variable the first three grid rows below
								// fgItems.Rows.Fixed are also rewritten: name, description and
								// symbol, label in column 0 and value in column 1; with one fixed
								// row these are rows 1, 2 and 3.
								if (itemNode.IsSelected)
								{
									int nr = this.fgItems.Rows.Fixed;
									this.fgItems.SetData(nr, 0, GetText(HkeyTxtVarName));
									this.fgItems.SetData(nr, 1, GetVariableText(varConfig.Parent.Parent, varConfig, Editor.LocalizerProperties.Title));
									nr++;
									this.fgItems.SetData(nr, 0, GetText(HkeyTxtVarDescription));
									this.fgItems.SetData(nr, 1, GetVariableText(varConfig.Parent.Parent, varConfig, Editor.LocalizerProperties.Help));
									nr++;
									this.fgItems.SetData(nr, 0, GetText(HkeyTxtVarSymbol));
									this.fgItems.SetData(nr, 1, GetVariableText(varConfig.Parent.Parent, varConfig, Editor.LocalizerProperties.Symbol));
									nr++;
								}
							}
						}
					}
				}
			}
			this.twItems.EndUpdate();

			return ret;
		}

	}
}
