/*
 * Builds a report-settings dialog from an Allabex.Reports.ReportControls description. Draw stores
 * the description in rc, fills the left tree with one group node per kind of setting (common
 * settings, hierarchical filters, grouping, list filters) and lays out the right panel pnControls
 * for the active group. A tree click calls CreateRightSide, which first copies the values of the
 * controls it is about to remove back into rc via saveControlValues, chosen by the shared
 * lastActiveNode field, then stacks new controls downward with initControl and getTop. Changing
 * the variant combo reloads that variant from the server and redraws both sides, and toolbar
 * buttons run plug-ins that receive either m_squeryCode or this form. Draw must run before any of
 * this, since every builder reads rc.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using KSCommon.Services;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Plugin;
using System.Reflection;

#endregion

namespace LanvoNo.SmartBudget.Forms
{
  public class FormNewReport : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblTitle;
    private UltraToolbarsManager utm;
    private System.Windows.Forms.Panel FormNewReport_Fill_Panel;
    private System.Windows.Forms.Panel pnControls;
    private UltraToolbarsDockArea _FormNewReport_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _FormNewReport_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _FormNewReport_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _FormNewReport_Toolbars_Dock_Area_Bottom;
    private System.Windows.Forms.Panel panel2;
    private UltraTree uwTree;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor SqueryVariant;
    
    /// <summary>
    /// Report description set by Draw; the builders read it, and the save methods write edited
    /// values back into it so they survive switching between tree groups.
    /// </summary>
    public Allabex.Reports.ReportControls rc;
    /// <summary>
    /// Passed to plug-ins whose first declared parameter is CODE; FormNewReport_Load rewrites
    /// "SQUERY_USER_VARIANT" to "SQUERY_USER".
    /// </summary>
    internal string m_squeryCode;
    /// <summary>
    /// Left margin in pixels for every control placed by initControl; the width formulas also
    /// subtract it as a right margin, and FormNewReport_Resize subtracts it twice.
    /// </summary>
    private int allLeft = 10;
    /// <summary>
    /// Also used as a unit for the form and panel heights (6 * br, 4 * br, 2 * br).
    /// </summary>
    private int br = 10; // отступ между компонентами
    /// <summary>
    /// Horizontal gap between a label and the editor placed to its right.
    /// </summary>
    private int tab = 25;
    /// <summary>
    /// Tag of the group whose controls are in pnControls now ("CommonControl", "Tree", "Otbor",
    /// "Group", or empty before the first draw); it picks the matching save routine and lets
    /// CreateRightSide skip a redraw.
    /// </summary>
    private string lastActiveNode = "";
    
    /// <summary>
    /// Only creates the designer controls; Draw must be called afterwards to fill them from a
    /// report description.
    /// </summary>
    public FormNewReport()
    {
      InitializeComponent();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    
    /// <summary>
    /// Passed to the server with the variant link when the variant changes, so the saved variant of
    /// this user is loaded and applied.
    /// </summary>
    public string user;
    /// <summary>
    /// Grouping table loaded by GetGroup and replaced by the FormGroup result in callGroupSelect;
    /// it stays null when loading fails.
    /// </summary>
    public System.Data.DataTable groupTable1;
    public string gateLink;
    
    private void FormNewReport_Load(object sender, EventArgs e)
    {
      // In variant mode the variant combo is disabled and the code sent to CODE plug-ins is
      // switched to "SQUERY_USER".
      if (m_squeryCode == "SQUERY_USER_VARIANT")
      {
        SqueryVariant.Enabled = false;
        m_squeryCode = "SQUERY_USER";
      }
      else
      {
        SqueryVariant.Enabled = true;
      }
    }
    
    #region Toolbar Builder
    /// <summary>
    /// The given manager fills toolbar 0 of utm; the Tag it gives each tool is the plug-in call
    /// string that utm_ToolClick later reads.
    /// </summary>
    public void BuildToolbar(ToolBarManager m_toolBarManager)
    {
      m_toolBarManager.BuildToolBar(this.utm, 0);
    }

    #endregion

    /// <summary>
    /// Order matters: rc is set first because every builder reads it, and the left tree is built
    /// before the right panel because CreateRightSide looks at uwTree.ActiveNode, which is still
    /// null here, so the common settings are shown first.
    /// </summary>
    public void Draw(Allabex.Reports.ReportControls rc1)   
    {
      rc = rc1;
      this.Text = rc.Title();
      lblTitle.Text = rc.Title();
      CreateLeftSide(true);
      CreateRightSide(true);
      // The grouping table is fetched only when the report defines groups, so groupTable1 stays
      // null otherwise.
      if (rc.Groups().Length > 0)
      {
        GetGroup();
      }
      
      bool nwindowtype = rc.ReportType();
      System.Drawing.Point br1 = getTop(pnControls);
      // Height is the larger of what the right controls and the left panel need. Example: with br
      // 10, a toolbar height of 23, pnControls.Top 25 and the lowest control ending at 200, the
      // right side needs 200 + 25 + 60 + 23 = 308.
      this.Height = Math.Max(br1.Y + pnControls.Top + 6 * br + utm.Toolbars[0].Height, panel2.Top + panel2.Height + 4 * br + utm.Toolbars[0].Height);
      // Width is the right edge of the widest control plus the panel offset and margins, e.g. 280
      // + 350 + 20 + 10 = 660.
      this.Width = pnControls.Left + br1.X + 20 + allLeft;
      // Both dimensions are capped at the primary screen's working area minus 30 pixels;
      // pnControls scrolls (AutoScroll) when its content no longer fits.
      if (Screen.PrimaryScreen.WorkingArea.Height - 30 < this.Height)
      {
        this.Height = Screen.PrimaryScreen.WorkingArea.Height - 30;
      }
      if (Screen.PrimaryScreen.WorkingArea.Width - 30 < this.Width)
      {
        this.Width = Screen.PrimaryScreen.WorkingArea.Width - 30;
      }
    }
    
    /// <summary>
    /// Loads the grouping table: it checks the connection, takes the selected and own links from
    /// the report groups, asks the service for the grouping and unpacks the answer into
    /// groupTable1. A failed service call is logged and leaves groupTable1 unchanged.
    /// </summary>
    private void GetGroup()
    {
      ServerGetResult connect = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
      if (!connect.Success)
      {
        MessageBox.Show("Печать возможна только при установленной связи с сервером!");
        return;
      }
      string Link_up = "";
      string Link = "";
      // Each pass overwrites both links, so with several groups the last group's values are the
      // ones sent.
      foreach (Allabex.Reports.ReportsGroup rg in rc.Groups())
      {
        Link_up = rg.SelectedLink().ToString();
        Link = rg.Link().ToString();
      }
      
      // The request needs a live connection; without it the method returns early and groupTable1
      // stays null, so a later click on the grouping button does nothing.
      ServerResult sr = connect.Service.GetGroup(SmartClientSettings.ConnectionString, Link_up, rc.Link().ToString(), Link);
      if (!sr.Success)
      {
        ClientLogger.Error("Ошибка на сервисе при получении группировки. " + sr.LogMessage);
        return;
      }

      // The service result carries a packed byte array, which Utils.UnPackData turns back into a
      // DataSet whose first table is kept.
      byte[] buffer = (sr as ServerQueryResult).Data as byte[];
      System.Data.DataSet dsrk = Utils.UnPackData<DataSet>(buffer);
      groupTable1 = dsrk.Tables[0];
    }
    
    /// <summary>
    /// создает панель конкретного отчета
    /// </summary>
    /// <param name="forceReDraw"></param>
    private void CreateRightSide(bool forceReDraw)
    {
      // When not forced, nothing is rebuilt if no node is selected or the clicked node, or its
      // parent, is the group already shown, so edits in the current controls stay in place.
      if (!forceReDraw)
      {
        if ((uwTree.ActiveNode == null) ||
            (uwTree.ActiveNode.Tag.ToString() == lastActiveNode ||
            (uwTree.ActiveNode.Parent != null && uwTree.ActiveNode.Parent.Tag.ToString() == lastActiveNode)))
        {
          // если уже есть нужная панель, то ничего не делаем
          return;
        }
      }
      
      // очистка панели
      if (pnControls.Controls.Count > 0)
      {
        // Values are saved only on a tree click; a forced redraw from Draw or changeVariant takes
        // the values from rc, which ApplyVariant has just updated, so saving the old controls
        // would overwrite them.
        if (!forceReDraw)
        {
          saveControlValues();
        }
        pnControls.Controls.Clear();
      }
      // рисуем настройки
      if (uwTree.ActiveNode == null ||
          uwTree.ActiveNode.Tag.ToString() == "CommonControl" ||
          (uwTree.ActiveNode.Parent != null && uwTree.ActiveNode.Parent.Tag.ToString() == "CommonControl"))
      {
        // A null active node (the first Draw) also leads here, so the common settings are the
        // default page.
        foreach (Allabex.Reports.ReportCommonControl rcc in rc.CommonControls())
          this.CreateCommonControl(pnControls, rcc);
        // Recording the shown group lets saveControlValues choose the matching save routine on the
        // next switch.
        lastActiveNode = "CommonControl";
      }
      
      // рисуем иерархические отборы
      else if (uwTree.ActiveNode.Tag.ToString() == "Tree" ||
          (uwTree.ActiveNode.Parent != null && uwTree.ActiveNode.Parent.Tag.ToString() == "Tree"))
      {
        foreach (Allabex.Reports.ReportTree rt in rc.Trees())
          this.CreateTree(pnControls, rt);
        lastActiveNode = "Tree";
      }
      
      // рисуем отборы на список
      else if (uwTree.ActiveNode.Tag.ToString() == "Otbor" ||
          (uwTree.ActiveNode.Parent != null && uwTree.ActiveNode.Parent.Tag.ToString() == "Otbor"))
      {
        foreach (Allabex.Reports.ReportOtbor ro in rc.Otbors())
          this.CreateOtbor(pnControls, ro);
        lastActiveNode = "Otbor";
      }
      
      else if (uwTree.ActiveNode.Tag.ToString() == "Group" ||
        (uwTree.ActiveNode.Parent != null && uwTree.ActiveNode.Parent.Tag.ToString() == "Group"))
      {
        // saveControlValues has no case for "Group"; grouping choices are kept in groupTable1 by
        // callGroupSelect rather than read back from these buttons.
        foreach (Allabex.Reports.ReportsGroup rg in rc.Groups())
        {
          this.CreateGroup(pnControls, rg);
        }
        lastActiveNode = "Group";
      }
    }

    /// <summary>
    /// Copies the current pnControls contents back into rc according to lastActiveNode; for "Group"
    /// or an empty value it does nothing.
    /// </summary>
    public void saveControlValues()
    {
      switch (lastActiveNode)
      {
        case "CommonControl":
          saveCommonControls();
          break;

        case "Otbor":
          saveOtbors();
          break;
        
        case "Tree":
          saveTrees();
          break;
      }
    }
    
    /// <summary>
    /// Each combo is found by the report tree's Code, which initControl gave it as Name; the
    /// selected item's DataValue is the link string from ListLinks, stored as an int, and with
    /// nothing selected SelectedLink keeps its old value.
    /// </summary>
    private void saveTrees()
    {
      foreach (Allabex.Reports.ReportTree rt in rc.Trees())
        if (this.pnControls.Controls[rt.Code()] != null)
          if (((UltraComboEditor)this.pnControls.Controls[rt.Code()]).SelectedItem != null)
            rt.SelectedLink = Convert.ToInt32(((UltraComboEditor)this.pnControls.Controls[rt.Code()]).SelectedItem.DataValue.ToString());
    }
    
    /// <summary>
    /// The current selection lives in the OtborArg tag of the editor's first right button, which
    /// CallDictionary_Click updates, so it is read from there rather than from the editor's text.
    /// </summary>
    private void saveOtbors()
    {
      foreach (Allabex.Reports.ReportOtbor ro in this.rc.Otbors())
      {
        if (this.pnControls.Controls[ro.Code()] != null)
        {
           ro.SelectedLinks = (((UltraTextEditor)this.pnControls.Controls[ro.Code()]).ButtonsRight[0].Tag as LanvoNo.SmartBudget.Forms.OtborArg).OtborArr;
        }
      }
    }
    
    /// <summary>
    /// Reverses CreateCommonControl: each control is found by the setting's Code and its state is
    /// turned back into the string form stored in Value; settings whose control is missing keep
    /// their old Value.
    /// </summary>
    private void saveCommonControls()
    {
      foreach (Allabex.Reports.ReportCommonControl rcc in this.rc.CommonControls())
      {
        switch (rcc.ControlType())
        {
          case "CHECKBOX":
            // The check state is stored as the same "Вкл."/"Выкл." strings that
            // CreateCommonControl compares against when it rebuilds the checkbox.
            if (this.pnControls.Controls[rcc.Code()] != null)
              if (((CheckBox)this.pnControls.Controls[rcc.Code()]).Checked)
                rcc.Value = "Вкл.";
              else
                rcc.Value = "Выкл.";
            break;

          case "OPTIONGROUP":
            // The text of the checked radio becomes the value; with none checked, Value is not
            // changed.
            if (this.pnControls.Controls[rcc.Code()] != null)
              foreach (RadioButton rb in this.pnControls.Controls[rcc.Code()].Controls)
                if (rb.Checked == true)
                  rcc.Value = rb.Text;
            break;
                    
          case "COMBOBOX":
            // The stored value is the item's display text, which is the same source string
            // CreateCommonControl matched to preselect it.
            if ((this.pnControls.Controls[rcc.Code()] != null) && (((UltraComboEditor)this.pnControls.Controls[rcc.Code()]).SelectedItem != null))
              rcc.Value = ((UltraComboEditor)this.pnControls.Controls[rcc.Code()]).SelectedItem.DisplayText;
            break;

          case "DATEBOX":
            if (this.pnControls.Controls[rcc.Code()] != null)
              rcc.Value = ((DateTimePicker)this.pnControls.Controls[rcc.Code()]).Text;
            break;

          default:
            if (this.pnControls.Controls[rcc.Code()] != null)
              rcc.Value = ((TextBox)this.pnControls.Controls[rcc.Code()]).Text;
            break;
        }
      }
    }

    /// <summary>
    /// Adds a label and a "select" button for one grouping; the button Name is "GROUP" followed by
    /// the group link, which callGroupSelect strips to recover the link.
    /// </summary>
    private void CreateGroup(Control fon, Allabex.Reports.ReportsGroup rg)
    {
      Label lb2 = new Label();
      initControl(lb2, 350, rg.Name(), fon, null);
      Button btnOtbor = new Button();
      btnOtbor.Top = lb2.Top;
      btnOtbor.Left = lb2.Left + lb2.Width + tab;
      btnOtbor.Height = lb2.Height;
      btnOtbor.Width = 100;
      btnOtbor.Text = "Отобрать...";
      btnOtbor.Name = "GROUP" + rg.Link();
      btnOtbor.Enabled = rg.Enabled;
      btnOtbor.Tag = rg.SelectedLink();
      btnOtbor.Click += new EventHandler(callGroupSelect);
      fon.Controls.Add(btnOtbor);
    }

    /// <summary>
    /// Places a control below the lowest control already in the container: Top is the bottom found
    /// by getTop plus br, Left is allLeft. Example: if the lowest control sits at Top 40 with
    /// Height 20, getTop gives 60 and the new control goes to Top 70. A width of 0 switches to
    /// AutoSize. With a null id the control gets no Name, so the save methods cannot find it;
    /// labels are passed null for this reason.
    /// </summary>
    private void initControl(System.Windows.Forms.Control ctrl, int width, string text, System.Windows.Forms.Control fon, string id)
    {
      System.Drawing.Point br = getTop(fon);
      ctrl.Top = br.Y + this.br;
      ctrl.Left = this.allLeft;
      if (width != 0)
      {
        ctrl.AutoSize = false;
        ctrl.Width = width;
      }
      else
      {
        ctrl.AutoSize = true;
      }
      ctrl.Text = text;
      if (id != null)
        ctrl.Name = id;
      fon.Controls.Add(ctrl);
    }
    
    /// <summary>
    /// Opens the grouping dialog on groupTable1 and does nothing while the table is null. On OK the
    /// stored table is replaced by a copy of the dialog's "groupTable1" table; otherwise it is
    /// kept.
    /// </summary>
    private void callGroupSelect(object sender, EventArgs e)
    {
      DataTable table = groupTable1;
      if (table == null)
        return;
      if (table.Columns["link_up"] == null)
      {
        // The link_up column is added only once, to the stored table itself, and filled only in
        // the first row; Substring(5) drops the five-letter "GROUP" prefix, so "GROUP17" gives
        // "17".
        table.Columns.Add("link_up");
        table.Rows[0]["link_up"] = (sender as Button).Name.Substring(5);
      }
      FormGroup fg = new FormGroup(table);
      if (fg.ShowDialog() == DialogResult.OK)
      {
        groupTable1 = fg.DsGroup.Tables["groupTable1"].Copy();
      }
    }
    
    /// <summary>
    /// Builds a label and a read-only text editor for one list filter. Its ellipsis button carries
    /// an OtborArg with the dictionary code, report code, link and current selection;
    /// CallDictionary_Click, saveOtbors and getFirstRequiredNotChecked all read the selection from
    /// that tag.
    /// </summary>
    private void CreateOtbor(Control fon, Allabex.Reports.ReportOtbor ro)
    {
      Label lb2 = new Label();

      initControl(lb2, 250, ro.Name(), fon, null);
      UltraTextEditor txt = new UltraTextEditor();
      txt.Top = lb2.Top;
      txt.Left = lb2.Left + lb2.Width + tab;
      txt.Height = lb2.Height;
      txt.Text = ro.Value();
      txt.Width = 200;
      EditorButton btn = new EditorButton();
      setBtnImage(btn, "elipses.gif");
      btn.ButtonStyle = UIElementButtonStyle.FlatBorderless;
      OtborArg oa = new OtborArg(ro.DictCode(), ro.Code(), ro.Link().ToString(), ro.SelectedLinks);
      btn.Tag = oa;
      btn.Click += new EditorButtonEventHandler(CallDictionary_Click);
      txt.ButtonsRight.Add(btn);
      txt.Name = ro.Code();
      txt.Enabled = ro.Enabled;
      // Read-only, so the selection can change only through the dictionary button.
      txt.ReadOnly = true;
      // The width is stretched to the panel's right edge with a minimum of 150. Example: with
      // pnControls.Width 395 and txt.Left 10 + 250 + 25 = 285, 395 - 285 - 10 = 100, so the width
      // becomes 150.
      if (pnControls.Width - txt.Left - this.allLeft > 150)
        txt.Width = pnControls.Width - txt.Left - this.allLeft;
      else
        txt.Width = 150;
      fon.Controls.Add(txt);
    }
    
    /// <summary>
    /// Builds one combo per hierarchical filter; initControl gives it rt.Code() as Name, which
    /// saveTrees relies on. ListLinks must have at least as many entries as ListNames because both
    /// are read with the same index.
    /// </summary>
    private void CreateTree(Control fon, Allabex.Reports.ReportTree rt)
    {
      UltraComboEditor ddlQwhere = new UltraComboEditor();
      this.initControl(ddlQwhere, (int)(pnControls.Width*0.9), rt.Name(), fon, rt.Code());
      ddlQwhere.Items.Clear();
      string[] qw = rt.ListNames();
      string[] qwval = rt.ListLinks();
      for (int i = 0; i < qw.Length; i++)
      {
        ValueListItem qw_item = new ValueListItem(qwval[i], qw[i]);

        ddlQwhere.Items.Add(qw_item);
        // The item whose link string equals SelectedLink is preselected; with no match nothing is
        // selected and saveTrees leaves SelectedLink unchanged.
        if (qwval[i] == rt.SelectedLink.ToString())
          ddlQwhere.SelectedIndex = i;
      }
      ddlQwhere.Enabled = rt.Enabled;
      if (pnControls.Width - ddlQwhere.Left - this.allLeft > 150)
      {
        ddlQwhere.Width = pnControls.Width - ddlQwhere.Left - this.allLeft;
      }
      else
      {
        ddlQwhere.Width = 150;
      }
    }
    
    /// <summary>
    /// Builds the editor for one common setting, chosen by its ControlType string; OPTIONGROUP and
    /// COMBOBOX take their choices from Source as a comma-separated list.
    /// </summary>
    private void CreateCommonControl(Control fon, Allabex.Reports.ReportCommonControl rcc)
    {
      switch (rcc.ControlType())
      {
        case "CHECKBOX":  // добавить чекбокс   
          bool chk = false;
          // "Вкл." is the checked marker that saveCommonControls also writes back.
          if (rcc.Value == "Вкл.")
            chk = true;
          CheckBox chkCoreCol = new CheckBox();
          initControl(chkCoreCol, 0, rcc.Name(), fon, rcc.Code());
          chkCoreCol.Checked = chk;
          chkCoreCol.Enabled = rcc.Enabled;
          break;

        case "OPTIONGROUP":  //добавить группу радиокнопок
          GroupBox gbRbCoreCol = new GroupBox();
          initControl(gbRbCoreCol, 0, rcc.Name(), fon, rcc.Code());
          // The split does not trim, so a space after a comma becomes part of the option text and
          // must match Value exactly.
          string[] val = rcc.Source().Split(',');
          gbRbCoreCol.Enabled = rcc.Enabled;
          for (int i = 0; i < val.Length; i++)
          {
            RadioButton rb = new RadioButton();
            string rbText = val[i];
            rb.Text = rbText;
            if (rcc.Value == rbText)
              rb.Checked = true;
            // Count is taken before the Add, so the radios stack 20 pixels apart from 20: the
            // first at 20, the second at 40 and so on.
            rb.Top = gbRbCoreCol.Controls.Count * 20 + 20;
            rb.Left = this.allLeft;
            rb.AutoSize = true;
            gbRbCoreCol.Controls.Add(rb);
            if (pnControls.Width - gbRbCoreCol.Left - this.allLeft > 150)
              gbRbCoreCol.Width = pnControls.Width - gbRbCoreCol.Left - this.allLeft;
            else
              gbRbCoreCol.Width = 150;
          }
          break;

        case "COMBOBOX":  // добавить комбобокс
          Label lbComboInput = new Label();

          initControl(lbComboInput, 240, rcc.Name(), fon, null);
          string[] cbVal = rcc.Source().Split(',');

          UltraComboEditor cbc = new UltraComboEditor();
          cbc.Top = lbComboInput.Top;
          cbc.Height = lbComboInput.Height;
          cbc.Left = lbComboInput.Left + lbComboInput.Width + tab;
          cbc.Name = rcc.Code();
          // index follows the item position so that the item equal to Value is selected; with no
          // match nothing is selected, and saveCommonControls then keeps the old Value.
          int index = 0;
          foreach (string s in cbVal)
          {
            cbc.Items.Add(s);
            if (rcc.Value == s)
              cbc.SelectedIndex = index;
            index++;
          }
          cbc.Enabled = rcc.Enabled;
          if (pnControls.Width - cbc.Left - this.allLeft > 150)
          {
            cbc.Width = pnControls.Width - cbc.Left - this.allLeft;
          }
          else
          {
            cbc.Width = 150;
          }
          fon.Controls.Add(cbc);
          break;

        case "DATEBOX":  // добавить дату
          Label lb4 = new Label();
          initControl(lb4, 150, rcc.Name(), fon, null);
          DateTimePicker dtp = new DateTimePicker();
          dtp.Name = rcc.Code();
          dtp.Format = DateTimePickerFormat.Short;
          // Value is given to the picker as text and read back as Text by saveCommonControls.
          dtp.Text = rcc.Value;
          dtp.Top = lb4.Top;
          dtp.Left = lb4.Left + lb4.Width + tab;
          dtp.Width = 100;
          fon.Controls.Add(dtp);
          dtp.Enabled = rcc.Enabled;
          break;

        default: // все остальные
          Label lb3 = new Label();

          initControl(lb3, 250, rcc.Name(), fon, null);
          string tbType = rcc.ControlType();
          // "editbox" and "numberbox" are matched ignoring case and surrounding spaces and are
          // treated as "textbox"; any other type gets only a label, so saveCommonControls finds no
          // control for its Code and keeps Value.
          if (tbType.ToLower().Trim() == "editbox" || tbType.ToLower().Trim() == "numberbox")
            tbType = "textbox";
          switch (tbType.ToLower().Trim())
          {
            case "textbox":
              TextBox tb = new TextBox();
              tb.Top = lb3.Top;
              tb.Left = lb3.Left + lb3.Width + tab;
              tb.Height = lb3.Height;
              tb.Text = rcc.Value;
              tb.Name = rcc.Code();
              tb.Enabled = rcc.Enabled;
              if (pnControls.Width - tb.Left - this.allLeft > 150)
                tb.Width = pnControls.Width - tb.Left - this.allLeft;
              else
                tb.Width = 150;
              fon.Controls.Add(tb);
              break;
          }
          break;
      }
    }
    
    /// <summary>
    /// Returns the space taken by the container's children: Y is the bottom (Top + Height) of the
    /// child with the largest Top, and X is the largest right edge. An empty container gives (0,
    /// 0). Because the comparison is strict, ties keep the first child, and children at Top 0 are
    /// never chosen, so a single child at Top 0 gives Y 0. Example: a label at Top 10 with Height
    /// 20 and an editor at Top 10 with Height 22 give Y 30.
    /// </summary>
    private System.Drawing.Point getTop(Control fon)
    {
      System.Drawing.Point result = new System.Drawing.Point(0, 0);
      int top = 0;
      int left = 0;
      Control descendent = null;
      foreach (Control tb in fon.Controls)
      {
        if (tb.Top > top)
        {
          top = tb.Top;
          descendent = tb;
        }
        if ((tb.Left + tb.Width) > left)
        {
          left = tb.Left + tb.Width;
        }
      }
      if (descendent != null)
        top += descendent.Height;
      result.X = left;
      result.Y = top;
      return result;
    }

        #region фрейм с деревом и дропдауном
        /// <summary>
        /// Rebuilds the settings tree. With ddlRedraw true it also fills the variant combo and
        /// resizes panel2; changeVariant passes false, so the combo that raised the event is not
        /// refilled.
        /// </summary>
        private void CreateLeftSide(bool ddlRedraw)
    {
      if (ddlRedraw)
      {
        // Found by the designer name "SqueryVariant", which is the same control as the
        // SqueryVariant field.
        UltraComboEditor ddlSqueryVariant = (UltraComboEditor)this.panel2.Controls["SqueryVariant"];
        if (this.rc.UseVariant())
        {
          ddlSqueryVariant.Items.Clear();
          int counter = 0;
          foreach (Allabex.Reports.ReportVariant v in rc.Variants())
          {
            ValueListItem iSqueryVariant = new ValueListItem(v.Link(), v.Name());
            ddlSqueryVariant.Items.Add(iSqueryVariant);
            // Selects the variant that is active in rc, so the combo reflects the current choice.
            if (v.Link() == this.rc.getActiveVariant())
              ddlSqueryVariant.SelectedIndex = counter;
            counter++;
          }
        }
        else// если вариантов нет, то скрываем
        {
          ddlSqueryVariant.Visible = false;
          // и устанавливаем позицию дерева
          uwTree.Top = ddlSqueryVariant.Top;
        }
      }
      
      // чистим дерево
      uwTree.Nodes.Clear();
      
      // группа настроек
      if (rc.CommonControls().Length > 0)
      {
        // Group nodes carry Tag and Key equal to the strings CreateRightSide compares; child nodes
        // carry the item Code as Tag, so a click on a child is matched through its Parent's Tag.
        Infragistics.Win.UltraWinTree.UltraTreeNode nd = new Infragistics.Win.UltraWinTree.UltraTreeNode();
        nd.Text = "Группа настроек";
        nd.Tag = "CommonControl";
        nd.Key = "CommonControl";
        uwTree.Nodes.Add(nd);
        foreach (Allabex.Reports.ReportCommonControl rcc in rc.CommonControls())
        {
          Infragistics.Win.UltraWinTree.UltraTreeNode nd1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
          nd1.Text = rcc.Name();
          setNodeImage(nd1, "SETTINGS.png");
          nd1.Tag = rcc.Code();
          nd.Nodes.Add(nd1);
        }
      }

      // иерархические отборы
      if (rc.Trees().Length > 0)
      {
        Infragistics.Win.UltraWinTree.UltraTreeNode tree = new Infragistics.Win.UltraWinTree.UltraTreeNode();
        tree.Text = "Группа иерархических отборов";
        tree.Tag = "Tree";
        tree.Key = "Tree";
        uwTree.Nodes.Add(tree);
        foreach (Allabex.Reports.ReportTree rt in rc.Trees())
        {
          Infragistics.Win.UltraWinTree.UltraTreeNode nd1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
          nd1.Text = rt.Name();
          setNodeImage(nd1, "tree.png");
          nd1.Tag = rt.Code();
          tree.Nodes.Add(nd1);
        }
      }

      // группировка
      if (rc.Groups().Length > 0)
      {
        Infragistics.Win.UltraWinTree.UltraTreeNode gr = new Infragistics.Win.UltraWinTree.UltraTreeNode();
        gr.Text = "Группировка и сортировка";
        gr.Tag = "Group";
        gr.Key = "Group";
        uwTree.Nodes.Add(gr);
        // Only the first group gets a child node, tagged "GROUP" plus its link like the button in
        // CreateGroup.
        if (rc.Groups().Length > 0)
        {
          Infragistics.Win.UltraWinTree.UltraTreeNode nd1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
          nd1.Text = ((Allabex.Reports.ReportsGroup)rc.Groups().GetValue(0)).Name();
          setNodeImage(nd1, "groups.png");
          nd1.Tag = "GROUP" + ((Allabex.Reports.ReportsGroup)rc.Groups().GetValue(0)).Link();
          gr.Nodes.Add(nd1);
        }
      }
      
      // отборы
      if (rc.Otbors().Length > 0)
      {
        Infragistics.Win.UltraWinTree.UltraTreeNode otborGroup = new Infragistics.Win.UltraWinTree.UltraTreeNode();
        otborGroup.Text = "Группа отборов";
        otborGroup.Tag = "Otbor";
        otborGroup.Key = "Otbor";
        uwTree.Nodes.Add(otborGroup);
        foreach (Allabex.Reports.ReportOtbor ro in rc.Otbors())
        {
          Infragistics.Win.UltraWinTree.UltraTreeNode nd1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
          nd1.Text = ro.Name();
          // The icon shows whether the filter already has a selection; CallDictionary_Click
          // switches it later.
          if (ro.SelectedLinks == "")
            setNodeImage(nd1, "filter_off.png");
          else
            setNodeImage(nd1, "filter_on.png");
          nd1.Tag = ro.Code();
          // The Key equal to the Code lets CallDictionary_Click find this node by
          // Nodes["Otbor"].Nodes[code].
          nd1.Key = ro.Code();
          otborGroup.Nodes.Add(nd1);
        }
      }
      uwTree.ExpandAll();
      uwTree.AutoSize = true;
      // Setting panel2's height raises panel2_Resize, which then fits the tree into the panel.
      if (ddlRedraw)
        panel2.Height = uwTree.Height + 2*br;
    }
    
    /// <summary>
    /// Loads the image twice, once for the normal and once for the expanded appearance; a load
    /// failure is shown and logged, and the node keeps its previous images.
    /// </summary>
    private void setNodeImage(UltraTreeNode node, string imageName)
    {
      try
      {
        System.Drawing.Image img = AssemblyHandler.GetImageFromAssembly(Assembly.GetExecutingAssembly(), imageName);
        node.Override.NodeAppearance.Image = img;  // normal state
        img = AssemblyHandler.GetImageFromAssembly(Assembly.GetExecutingAssembly(), imageName);
        node.Override.ExpandedNodeAppearance.Image = img;
      }
      catch (Exception e)
      {
        System.Windows.Forms.MessageBox.Show(string.Format("Ошибка установки изображения узлу дерева настроек отчета.\r\n{0}", e.Message), "Ошибка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        ClientLogger.Error("Ошибка установки изображения для узла дерева настроек отчета.", e);
      }
    }
    
    private void setBtnImage(EditorButton btn, string imageName)
    {
      try
      {
        System.Drawing.Image img = LanvoNo.SmartBudget.KSCommon.AssemblyHandler.GetImageFromAssembly(System.Reflection.Assembly.GetExecutingAssembly(), imageName);
        btn.Appearance.Image = img;
      }
      catch (Exception e)
      {
        System.Windows.Forms.MessageBox.Show(string.Format("Ошибка установки изображения кнопке выбора отбора.\r\n{0}", e.Message), "Ошибка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        ClientLogger.Error("Ошибка установки изображения кнопке выбора отбора.", e);
      }
    }
    
    /// <summary>
    /// Order: store the chosen variant, fetch its data from the server for user, apply it to rc,
    /// then rebuild the tree and force a redraw of the right panel from rc. With nothing selected,
    /// the variant already active is reloaded.
    /// </summary>
    private void changeVariant(object sender, EventArgs e)
    {
      ClientLogger.Debug("Смена варианта");
      if (((UltraComboEditor)sender).SelectedItem != null)
      {
        this.rc.setActiveVariant(((UltraComboEditor)sender).SelectedItem.DataValue.ToString());
      }
      
      // применим выбранный вариант
      DataSet dsr = ReportClass.getReportVariant(rc.Link(), rc.getActiveVariant(), user);
      rc.ApplyVariant(dsr, user);
      
      // перерисовываем панель
      CreateLeftSide(false);
      CreateRightSide(true);
    }
        #endregion
    
    /// <summary>
    /// обработчик изменения размера левой панели
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void panel2_Resize(object sender, EventArgs e)
    {
      // Keeps the tree filling the panel below its own Top, with br left at the bottom.
      this.uwTree.Height = panel2.Height - this.uwTree.Top - this.br;
    }

    /// <summary>
    /// при ресайзе пересчитываем ширину правой панели
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormNewReport_Resize(object sender, EventArgs e)
    {
      // Example: with Width 700 and pnControls.Left 280, the panel becomes 700 - 280 - 20 = 400
      // wide.
      pnControls.Width = this.Width - pnControls.Left - 2 * this.allLeft;
      foreach (Control ctrl in pnControls.Controls)
      {
        // если тип контрола - текстбокс, ширину подгонаяем под панель 
        {
          // Types are compared by full type name, so only these four exact types are stretched (to
          // the panel edge, minimum 150); labels, checkboxes, date pickers and buttons keep their
          // width.
          string ctrlType = ctrl.GetType().ToString().ToLower();
          if (ctrlType == "system.windows.forms.textbox")
            if (pnControls.Width - ctrl.Left - this.allLeft > 150)
            {
              ctrl.Width = pnControls.Width - ctrl.Left - this.allLeft;
            }
            else
            {
              ctrl.Width = 150;
            }
          if (ctrlType == "system.windows.forms.groupbox")
            if (pnControls.Width - ctrl.Left - this.allLeft > 150)
            {
              ctrl.Width = pnControls.Width - ctrl.Left - this.allLeft;
            }
            else
            {
              ctrl.Width = 150;
            }
          if (ctrlType == "infragistics.win.ultrawineditors.ultracomboeditor")
            if (pnControls.Width - ctrl.Left - this.allLeft > 150)
            {
              ctrl.Width = pnControls.Width - ctrl.Left - this.allLeft;
            }
            else
            {
              ctrl.Width = 150;
            }
          if (ctrlType == "infragistics.win.ultrawineditors.ultratexteditor")
            if (pnControls.Width - ctrl.Left - this.allLeft > 150)
            {
              ctrl.Width = pnControls.Width - ctrl.Left - this.allLeft;
            }
            else
            {
              ctrl.Width = 150;
            }
        }
      }
      // выстаавляем размер левой панели
      panel2.Height = this.Height - panel2.Top - 4 * br - utm.Toolbars[0].Height;
      // Aligns the bottom of pnControls with that of panel2 minus br. Example: panel2 at Top 25
      // with Height 400 and pnControls at Top 25 give 400 - 10 + 25 - 25 = 390.
      pnControls.Height = panel2.Height - br + panel2.Top - pnControls.Top;
      lblTitle.Width = this.Width;
    }

    /// <summary>
    /// выбор в дереве
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void uwTree_Click(object sender, EventArgs e)
    {
      // The rebuild may be skipped when the same group is clicked; the form is still resized with
      // the same formula as in Draw.
      CreateRightSide(false);
      System.Drawing.Point br1 = this.getTop(pnControls);
      this.Height = Math.Max(br1.Y + pnControls.Top + 6 * br + utm.Toolbars[0].Height, panel2.Top + panel2.Height + 4 * br + utm.Toolbars[0].Height);
      this.Width = pnControls.Left + br1.X + 20 + this.allLeft;
      if (Screen.PrimaryScreen.WorkingArea.Height - 30 < this.Height)
      {
        this.Height = Screen.PrimaryScreen.WorkingArea.Height - 30;
      }
      if (Screen.PrimaryScreen.WorkingArea.Width - 30 < this.Width)
      {
        this.Width = Screen.PrimaryScreen.WorkingArea.Width - 30;
      }
    }
    
    private void CallDictionary_Click(object sender, EventArgs e)
    {
      // The button tag carries the filter's OtborArg; the dictionary opens with the current
      // selection. If the dictionary cannot be loaded, the error is logged and the selection stays
      // as it was.
      OtborArg oa = (sender as EditorButton).Tag as OtborArg;
      Classes.Dictionary dic = new Dictionary(oa.dictCode, oa.OtborArr);
      if (!dic.GetDictionaryWithProgress())
      {
        ClientLogger.Error(string.Format("Не инициализированный справочник для отбора [{0}]", oa.dictCode));
        return;
      }
      dic.Show();
      string selectedLinks = "";
      if (dic.SelectedLinks != null)
        selectedLinks = string.Join(",", dic.SelectedLinks);
      
      // The joined links become the new selection that saveOtbors and getFirstRequiredNotChecked
      // read.
      oa.OtborArr = selectedLinks;
      string otbrText = "Не отобрано";
      if (selectedLinks.Length > 0)
      {
        // The text only shows the count: "3,7,9" gives three elements and "Отобрано элементов:3";
        // an empty selection keeps "Не отобрано".
        string[] oaArr = selectedLinks.TrimEnd(',').Split(',');
        if (oaArr.Length > 0)
          otbrText = string.Format("Отобрано элементов:{0}", oaArr.Length);
      }
      
      // Found by the filter's Code, which CreateOtbor set as the editor's Name.
      UltraTextEditor uteOtbor = this.pnControls.Controls[oa.repCode] as UltraTextEditor;
      uteOtbor.Text = otbrText;
      
      if (selectedLinks == "")
        setNodeImage(this.uwTree.Nodes["Otbor"].Nodes[oa.repCode], "filter_off.png");
      else
        setNodeImage(this.uwTree.Nodes["Otbor"].Nodes[oa.repCode], "filter_on.png");
    }
    
    #region Обработка кнопок
    /// <summary>
    /// Checks the manager, the tool key and the tool itself; each failure shows the same error and
    /// stops. The tool's Tag is the plug-in call string, and "SmartBudget.Settings" is redirected
    /// to "SmartBudget.ShowDocumentSettings" before running it.
    /// </summary>
    private void utm_ToolClick(object sender, ToolClickEventArgs e)
    {
      // проверки
      UltraToolbarsManager mgr = sender as UltraToolbarsManager;
      if (mgr == null || e == null || e.Tool == null || Misc.IsStringEmpty(e.Tool.Key))
      {
        MessageBox.Show("Ошибка вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        ClientLogger.Error("Ошибка вызова модуля, в кнопке не прописан код.");
        return;
      }

      if (mgr.Tools[e.Tool.Key] == null)
      {
        MessageBox.Show("Ошибка вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        ClientLogger.Error(string.Format("Ошибка вызова модуля, не найдена кнопка. [{0}]", e.Tool.Key));
        return;
      }

      object pluginTag = mgr.Tools[e.Tool.Key].Tag;
      // An empty Tag means no plug-in is assigned to the tool.
      if (Misc.IsStringEmpty(pluginTag)) // no plugin assigned
      {
        ClientLogger.Debug("Не вызываем плагин, строка вызова плагина пуста.");
        MessageBox.Show("Ошибка вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      // analize toolbar tag
      string pluginCallString = pluginTag.ToString();
      if (pluginCallString == "SmartBudget.Settings")
      {
        pluginCallString = "SmartBudget.ShowDocumentSettings";
      }
      
      ExecutePlugin(pluginCallString);
    }
    
    /// <summary>
    /// вызывает плагин по строке вызова
    /// </summary>
    /// <param name="pluginCallString">строка вызова плагина, пример "SmartBudget.SBBrowser(0, 0, 0, 0)"</param>
    private void ExecutePlugin(string pluginCallString)
    {
      // Utils.ExtractPluginArguments reduces a call string such as the one in the summary to the
      // type name used to find the plug-in; the parameter list comes from the
      // CallParametersAttribute on the plug-in type. Failures in the attribute lookup or in
      // Execute are shown and logged.
      string pluginTypeName = null;
      Utils.ExtractPluginArguments(pluginCallString, out pluginTypeName);
      IPluginInterface plugin = AssemblyHandler.GetPluginInterface(pluginTypeName);
      ClientLogger.Debug(string.Format("Получение интерфейса плагина [{0}].", pluginTypeName));
      if (plugin == null)
      {
        ClientLogger.Error(string.Format("Интерфейс не найден [{0}].", pluginTypeName));
        return;
      }

      try
      {
        object[] attrObj = plugin.GetType().GetCustomAttributes(false);
        CallParametersAttribute cpa = attrObj[0] as CallParametersAttribute;
        if (cpa == null)
        {
          MessageBox.Show("Ошибка получения параметров модуля.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
          ClientLogger.Error(string.Format("Ошибка получения параметров модуля (CallParametersAttribute == null) [{0}].", pluginTypeName));
          return;
        }

        // Example: methodParams "CODE, X" gives two entries; the first, trimmed, equals "CODE", so
        // the call gets { m_squeryCode, null }.
        string[] mPars = cpa.methodParams.Split(',');
        // The plug-in gets an array sized by its declared parameter count, but only the first
        // slot is filled (the query's code for a CODE parameter, else this form); the others stay null.
        object[] invokeParams = new object[mPars.Length];

        // get appropriate values into invokeParams
        invokeParams[0] = mPars[0].Trim() == "CODE" ? (object)m_squeryCode : this;

        ClientLogger.Debug(string.Format("Вызов плагина [{0}]", pluginTypeName));
        // invoke
        plugin.Execute(invokeParams);
      }
      catch (Exception e)
      {
        System.Windows.Forms.MessageBox.Show("Ошибка вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        ClientLogger.Error(string.Format("Ошибка вызова модуля [{0}].", pluginCallString), e);
      }
    }
    #endregion
    
    /// <summary>
    /// проверка на обязательность заполнения отборов
    /// </summary>
    /// <returns>Имя отбора если он не заполнен</returns>
    public string getFirstRequiredNotChecked()
    {
      // Each required filter without a selection overwrites title, so with several the name
      // returned is the last in Otbors() order; an empty string means all required filters are
      // filled.
      string title = "";
      foreach (Allabex.Reports.ReportOtbor ro in rc.Otbors())
      {
        if (ro.Required)
        {
          try
          {
            // While the filter panel is shown, the editor's OtborArg holds the live selection;
            // otherwise the value saved into rc by saveOtbors is checked. A failed lookup is
            // logged as a warning and that filter counts as filled.
            UltraTextEditor ute = this.pnControls.Controls[ro.Code()] as UltraTextEditor;
            if (ute != null)
            {
              OtborArg oa = ute.ButtonsRight[0].Tag as OtborArg;
              if (oa.OtborArr == "")
              {
                title = ro.Name();
              }
            }
            else if (ro.SelectedLinks == "")
            {
              title = ro.Name();
            }
          }
          catch (Exception e)
          {
            ClientLogger.Warn(string.Format("Не удалось найти контрол отбора:{0}\r\n{1}", ro.Name(), e.Message));
          }
        }

      }
      return title;
    }
    
    #region Windows Form Designer generated code
    
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNewReport));
      this.lblTitle = new System.Windows.Forms.Label();
      this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
      this.FormNewReport_Fill_Panel = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.SqueryVariant = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
      this.uwTree = new Infragistics.Win.UltraWinTree.UltraTree();
      this.pnControls = new System.Windows.Forms.Panel();
      this._FormNewReport_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._FormNewReport_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._FormNewReport_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._FormNewReport_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      ((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
      this.FormNewReport_Fill_Panel.SuspendLayout();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SqueryVariant)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.uwTree)).BeginInit();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(77)))), ((int)(((byte)(186)))));
      this.lblTitle.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.lblTitle.Location = new System.Drawing.Point(3, 0);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(675, 23);
      this.lblTitle.TabIndex = 0;
      this.lblTitle.Text = "Отчет";
      this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.lblTitle.Click += new System.EventHandler(this.lblTitle_Click);
      // 
      // utm
      // 
      this.utm.DesignerFlags = 1;
      this.utm.DockWithinContainer = this;
      UltraToolbar ultraToolbar1 = new UltraToolbar("SqueryToolbar");
      ultraToolbar1.DockedColumn = 0;
      ultraToolbar1.DockedRow = 0;
      ultraToolbar1.Text = "SqueryToolbar";
      this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
          ultraToolbar1});
      this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utm_ToolClick);
      // 
      // FormNewReport_Fill_Panel
      // 
      this.FormNewReport_Fill_Panel.Controls.Add(this.panel2);
      this.FormNewReport_Fill_Panel.Controls.Add(this.pnControls);
      this.FormNewReport_Fill_Panel.Controls.Add(this.lblTitle);
      this.FormNewReport_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
      this.FormNewReport_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.FormNewReport_Fill_Panel.Location = new System.Drawing.Point(0, 23);
      this.FormNewReport_Fill_Panel.Name = "FormNewReport_Fill_Panel";
      this.FormNewReport_Fill_Panel.Size = new System.Drawing.Size(679, 418);
      this.FormNewReport_Fill_Panel.TabIndex = 0;
      this.FormNewReport_Fill_Panel.Paint += new System.Windows.Forms.PaintEventHandler(this.FormNewReport_Fill_Panel_Paint);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.SqueryVariant);
      this.panel2.Controls.Add(this.uwTree);
      this.panel2.Location = new System.Drawing.Point(7, 25);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(266, 413);
      this.panel2.TabIndex = 0;
      this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
      // 
      // SqueryVariant
      // 
      this.SqueryVariant.Location = new System.Drawing.Point(3, 3);
      this.SqueryVariant.Name = "SqueryVariant";
      this.SqueryVariant.Size = new System.Drawing.Size(258, 22);
      this.SqueryVariant.TabIndex = 0;
      this.SqueryVariant.Text = "Выбор варианта";
      this.SqueryVariant.SelectionChanged += new System.EventHandler(this.changeVariant);
      // 
      // uwTree
      // 
      this.uwTree.Location = new System.Drawing.Point(3, 29);
      this.uwTree.Name = "uwTree";
      this.uwTree.Size = new System.Drawing.Size(258, 364);
      this.uwTree.TabIndex = 5;
      this.uwTree.Click += new System.EventHandler(this.uwTree_Click);
      // 
      // pnControls
      // 
      this.pnControls.AutoScroll = true;
      this.pnControls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pnControls.Location = new System.Drawing.Point(280, 25);
      this.pnControls.Name = "pnControls";
      this.pnControls.Size = new System.Drawing.Size(395, 393);
      this.pnControls.TabIndex = 1;
      // 
      // _FormNewReport_Toolbars_Dock_Area_Left
      // 
      this._FormNewReport_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._FormNewReport_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
      this._FormNewReport_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
      this._FormNewReport_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
      this._FormNewReport_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
      this._FormNewReport_Toolbars_Dock_Area_Left.Name = "_FormNewReport_Toolbars_Dock_Area_Left";
      this._FormNewReport_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 418);
      this._FormNewReport_Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
      // 
      // _FormNewReport_Toolbars_Dock_Area_Right
      // 
      this._FormNewReport_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._FormNewReport_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
      this._FormNewReport_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
      this._FormNewReport_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
      this._FormNewReport_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(679, 23);
      this._FormNewReport_Toolbars_Dock_Area_Right.Name = "_FormNewReport_Toolbars_Dock_Area_Right";
      this._FormNewReport_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 418);
      this._FormNewReport_Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
      // 
      // _FormNewReport_Toolbars_Dock_Area_Top
      // 
      this._FormNewReport_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._FormNewReport_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
      this._FormNewReport_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
      this._FormNewReport_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
      this._FormNewReport_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
      this._FormNewReport_Toolbars_Dock_Area_Top.Name = "_FormNewReport_Toolbars_Dock_Area_Top";
      this._FormNewReport_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(679, 23);
      this._FormNewReport_Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
      // 
      // _FormNewReport_Toolbars_Dock_Area_Bottom
      // 
      this._FormNewReport_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._FormNewReport_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
      this._FormNewReport_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
      this._FormNewReport_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
      this._FormNewReport_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 441);
      this._FormNewReport_Toolbars_Dock_Area_Bottom.Name = "_FormNewReport_Toolbars_Dock_Area_Bottom";
      this._FormNewReport_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(679, 0);
      this._FormNewReport_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
      // 
      // FormNewReport
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(679, 441);
      this.Controls.Add(this.FormNewReport_Fill_Panel);
      this.Controls.Add(this._FormNewReport_Toolbars_Dock_Area_Left);
      this.Controls.Add(this._FormNewReport_Toolbars_Dock_Area_Right);
      this.Controls.Add(this._FormNewReport_Toolbars_Dock_Area_Top);
      this.Controls.Add(this._FormNewReport_Toolbars_Dock_Area_Bottom);
      this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "FormNewReport";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Настройки отчета";
      this.Resize += new System.EventHandler(this.FormNewReport_Resize);
      this.Shown += new System.EventHandler(this.FormNewReport_Shown);
      this.Load += new System.EventHandler(this.FormNewReport_Load);
      ((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
      this.FormNewReport_Fill_Panel.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SqueryVariant)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.uwTree)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    private void FormNewReport_Fill_Panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {

    }

    private void lblTitle_Click(object sender, EventArgs e)
    {

    }

    private void FormNewReport_Shown(object sender, EventArgs e)
    {

    }
  }
}
