/*
 * Two-step form that records an acceptance decision on a stored declaration. The user types a
 * serial number in the first panel. The second panel then shows that declaration, its detail rows
 * and an acceptance form, prefilled from an existing acceptance record or left blank for a new
 * one. B_Accept_Click loads everything through BindData, BindDetail and getdate in that order, and
 * all three share one connection field. A hidden state box remembers whether a record existed, so
 * Button3_Click later inserts or updates, and it resets the declaration's edit state in the same
 * database transaction.
 */
namespace Toxic3
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Junk_Accept 的摘要描述。
	/// </summary>
	public class Junk_Accept : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox T_ID;
		protected System.Web.UI.WebControls.DropDownList D_Toxic;
		protected System.Web.UI.WebControls.Button B_Accept;
		protected System.Web.UI.WebControls.Label L_ID;
		protected System.Web.UI.WebControls.Label L_CNO;
		protected System.Web.UI.WebControls.Label L_CompName;
		protected System.Web.UI.WebControls.Label L_CAddr;
		protected System.Web.UI.WebControls.Label L_CBoss;
		protected System.Web.UI.WebControls.Label L_CBossId;
		protected System.Web.UI.WebControls.Label L_PlaceNo;
		protected System.Web.UI.WebControls.Label L_PermitNo;
		protected System.Web.UI.WebControls.Label L_Behavior;
		protected System.Web.UI.WebControls.Label L_PCompName;
		protected System.Web.UI.WebControls.Label L_PAddr;
		protected System.Web.UI.WebControls.Label T_TEL;
		protected System.Web.UI.WebControls.Label L_PEmail;
		protected System.Web.UI.WebControls.Label L_Time;
		protected System.Web.UI.WebControls.Label L_Note;
		protected System.Web.UI.WebControls.Label L_Toxic;
		protected System.Web.UI.WebControls.Label L_Amount;
		protected System.Web.UI.WebControls.Label L_City;

		/// <summary>
		/// One connection per page instance, built from the Toxic application setting. BindData
		/// opens it, BindDetail closes it, and later steps reopen it only when it is closed.
		/// </summary>
		System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]);
		protected System.Web.UI.WebControls.Panel panSupplier1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.HyperLink HL_Photo;

		protected System.Web.UI.WebControls.TextBox T_opinion;
		protected System.Web.UI.WebControls.TextBox T_NAME;
		protected System.Web.UI.WebControls.TextBox T_ACCNO1;
		protected System.Web.UI.WebControls.TextBox T_ACCNO2;
		protected System.Web.UI.WebControls.DropDownList D_REC_D;
		protected System.Web.UI.WebControls.DropDownList D_REC_M;
		protected System.Web.UI.WebControls.DropDownList D_REC_Y;
		protected System.Web.UI.WebControls.DropDownList D_DIS_D;
		protected System.Web.UI.WebControls.DropDownList D_DIS_M;
		protected System.Web.UI.WebControls.DropDownList D_DIS_Y;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.WebControls.Button Button1;
		/// <summary>
		/// Hidden flag set by B_Accept_Click: "1" when an acceptance row exists, "0" when not.
		/// Button3_Click reads it to choose update or insert, and its text survives postback
		/// through view state even while invisible.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox T_State;
		/// <summary>
		/// Hidden name, filled once by Page_Load. It is the default creator for new records and the
		/// editor name sent on updates.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox T_logName;
		protected System.Web.UI.WebControls.Button B_Edit;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request resets the panels and hidden fields, so values restored on
			// postback are kept.
			if (!IsPostBack)
			{
				Panel1.Visible = true;
				Panel2.Visible = false;
				T_State.Visible=false;
				T_logName.Visible=false;
				T_logName.Text="Test人員";
			}
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所必須的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.B_Accept.Click += new System.EventHandler(this.B_Accept_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.B_Edit.Click += new System.EventHandler(this.B_Edit_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Switches to the detail panel, loads the declaration and its rows, builds the date lists,
		/// then prefills the acceptance form from any saved record.
		/// </summary>
		private void B_Accept_Click(object sender, System.EventArgs e)
		{
			Panel1.Visible = false;
			Panel2.Visible = true;
			// Copying the serial into L_ID fixes which declaration BindData, BindDetail, the save
			// and the edit link use, even if T_ID is changed afterwards.
			L_ID.Text = T_ID.Text;
			BindData();
			BindDetail();
			// getdate must run before the stored dates are applied below, because it clears the
			// year lists and resets every selection to today.
			getdate();

			string strSql;
			strSql = "select * from Junk_Accept where Junk_id=@Junk_id ";
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(strSql,conn);
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Junk_id", T_ID.Text));
			// BindDetail closed the shared connection, so it is reopened here only if needed.
			if (conn.State == ConnectionState.Closed) conn.Open();
			System.Data.SqlClient.SqlDataReader MyDataReader = myCommand.ExecuteReader();
			if (MyDataReader.Read())
			{
				T_State.Text="1";
				T_opinion.Text=MyDataReader["Junk_Opinion"].ToString();
				T_NAME.Text=MyDataReader["Creat_Name"].ToString();
				T_ACCNO1.Text=MyDataReader["Accept_no1"].ToString();
				T_ACCNO2.Text=MyDataReader["Accept_no2"].ToString();
				
				// Stored dates are seven characters: three for the year, two for the month, two
				// for the day. For example "0990315" gives year "099", month "03" and day "15".
				string str_y = MyDataReader["Accept_Date"].ToString().Substring(0,3);
				string str_m = MyDataReader["Accept_Date"].ToString().Substring(3,2);
				string str_d = MyDataReader["Accept_Date"].ToString().Substring(5,2);
				// getdate lists only recent years, so an older stored year is appended to the list
				// before it is selected.
				if (D_REC_Y.Items.FindByValue(str_y) == null) D_REC_Y.Items.Add(str_y);
				D_REC_Y.SelectedValue =str_y;
				D_REC_M.SelectedValue =str_m;
				D_REC_D.SelectedValue =str_d;

				string str_y1 = MyDataReader["Dispatch_Date"].ToString().Substring(0,3);
				string str_m1 = MyDataReader["Dispatch_Date"].ToString().Substring(3,2);
				string str_d1 = MyDataReader["Dispatch_Date"].ToString().Substring(5,2);
				if (D_DIS_Y.Items.FindByValue(str_y1) == null) D_DIS_Y.Items.Add(str_y1);
				D_DIS_Y.SelectedValue =str_y1;
				D_DIS_M.SelectedValue =str_m1;
				D_DIS_D.SelectedValue =str_d1;





			}
			else
			{
				// No acceptance row yet: mark the form for insert and default the creator to the
				// hidden login name.
				T_State.Text="0";
				T_NAME.Text=T_logName.Text;
			}
			MyDataReader.Close();
			myCommand.Dispose();
			conn.Close();
		}
		/// <summary>
		/// Loads the declaration row for L_ID into the display labels with one joined query. It
		/// opens the shared connection and leaves it open for BindDetail. When no row matches, it
		/// alerts the user and switches back to the entry panel.
		/// </summary>
		private void BindData()
		{
			string sqlStr;
			sqlStr = " SELECT  a.C_No, b.Comp_Name , b.Add3, b.boss , b.Boss_ID , a.Place_No,  a.Per_No, "; 
			// The nested Replace calls turn each digit 1, 2 or 3 in Place_Action into its text
			// label.
			sqlStr+=" Replace(Replace(Replace(a.Place_Action,'1','製造') ,'2','使用'),'3' , '貯存' )  'Place_Action' , ";
			// The phone is assembled as "(part1)part2-part3" followed by the extension marker and
			// part4. Junk_Time is split into its three-digit year, month and day, each followed by
			// a unit character.
			sqlStr+=" c.Comp_Name 'P_Comp_Name' , c.Add3 'P_Add3'  ,  '(' + a.contact_tel1 + ')' + a.contact_tel2 + '-' + a.contact_tel3 + '分機' + a.contact_tel4 'contact_tel' , a.Email , ";
			sqlStr+=" left(a.Junk_Time,3) +'年'  +  substring(a.Junk_Time ,4,2) + '月' + right(Junk_Time,2) +'日'  'Junk_Time' , a.Junk_Toxic + d.cname 'Toxic'  ,  a.Junk_Amount  ,a.Junk_Unit  , e.County_na , a.note,a.photo_name";
			sqlStr+=" From  Junk_State a left join op_company b on a.C_no=b.C_no left join op_place c on  a.place_No=c.Place_No left join c_toxic d  on  a.Junk_Toxic=d.Toxic_no  left join C_county e on a.Junk_City=e.county_Co ";
			sqlStr= sqlStr + " Where a.ID=@ID ";
			System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(sqlStr,conn);
			myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", L_ID.Text));
			
			conn.Open();
			System.Data.SqlClient.SqlDataReader myReader = myCommand.ExecuteReader();
			if (myReader.Read())
			{
				// Every value is HTML-encoded before it goes into a label, so stored text cannot
				// add markup to the page.
				L_CNO.Text=HttpUtility.HtmlEncode(myReader["C_No"].ToString());
				L_CompName.Text=HttpUtility.HtmlEncode(myReader["Comp_Name"].ToString());
				L_CAddr.Text=HttpUtility.HtmlEncode(myReader["Add3"].ToString());
				L_CBoss.Text=HttpUtility.HtmlEncode(myReader["boss"].ToString());
				L_CBossId.Text=HttpUtility.HtmlEncode(myReader["Boss_ID"].ToString());
				L_PlaceNo.Text=HttpUtility.HtmlEncode(myReader["Place_No"].ToString());
				L_PermitNo.Text=HttpUtility.HtmlEncode(myReader["Per_No"].ToString());
				L_Behavior.Text=HttpUtility.HtmlEncode(myReader["Place_Action"].ToString());
				L_PCompName.Text=HttpUtility.HtmlEncode(myReader["P_Comp_Name"].ToString());
				L_PAddr.Text=HttpUtility.HtmlEncode(myReader["P_Add3"].ToString());
				T_TEL.Text=HttpUtility.HtmlEncode(myReader["contact_tel"].ToString());
				L_PEmail.Text=HttpUtility.HtmlEncode(myReader["Email"].ToString());
				L_Time.Text=HttpUtility.HtmlEncode(myReader["Junk_Time"].ToString());
				L_Toxic.Text=HttpUtility.HtmlEncode(myReader["Toxic"].ToString());
				L_Amount.Text=HttpUtility.HtmlEncode(myReader["Junk_Amount"].ToString()+myReader["Junk_Unit"].ToString());
				L_City.Text=HttpUtility.HtmlEncode(myReader["County_na"].ToString());
				// The note is encoded first and then wrapped in pre tags, so its line breaks show
				// while the tags themselves stay unescaped.
				L_Note.Text="<pre>"+HttpUtility.HtmlEncode(myReader["Note"].ToString())+"</pre>";
				// The photo link is shown only when a file name is stored, and its path is
				// relative to this page.
				if (myReader["Photo_Name"].ToString().Length!=0)
				{
					HL_Photo.Visible = true;
					HL_Photo.NavigateUrl="..\\Toxic2\\photo\\"+myReader["Photo_Name"].ToString();
				}
				else
					HL_Photo.Visible = false;
				myReader.Close();
				myCommand.Dispose();
			}
			else
			{
				myReader.Close();
				myCommand.Dispose();
				Response.Write("<script>alert('程序中斷訊息：\\n無此聲明書流水號資料！');</script>");
				Panel1.Visible = true;
				Panel2.Visible = false; 
			}
		}
		/// <summary>
		/// Renders each detail row of the declaration, ordered by autoid, as a raw table row added
		/// to panSupplier1. It then closes the shared connection, which the fill left open because
		/// BindData had opened it.
		/// </summary>
		private void BindDetail()
		{
			string sqlStr;
			sqlStr=" select a.autoid,a.Toxic_No + b.cname 'Toxic', a.Toxic_Quantity , a.Toxic_Unit , a.Junk_Amount , a.Junk_Unit , a.Junk_Place , a.Note ";
			sqlStr+=" from Junk_State_Detail a left join  c_toxic  b  on  a.Toxic_No=b.Toxic_no where a.ID=@ID order by a.autoid ";
     
			System.Data.SqlClient.SqlDataAdapter myAD = new System.Data.SqlClient.SqlDataAdapter(sqlStr,conn);
			myAD.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", L_ID.Text));
			DataSet ds= new DataSet();
			myAD.Fill(ds);

			string str1="";

			// Each row yields six cells from eight columns. Columns 0, 1, 6 and 7 appear alone,
			// column 2 is joined with 3 and column 4 with 5. Columns 3 and 5 have no case of their
			// own, so they are not repeated.
			for (int i=0 ; i <ds.Tables[0].Rows.Count ; i ++)
			{
				// str1 is reset for each row, so each LiteralControl carries exactly one row.
				str1="\n<TR align=left >";
				for (int j=0;j< ds.Tables[0].Columns.Count ; j++)
				{
					switch(j)
					{
						case 0:
							str1 = str1 + "<TD><FONT size=2 >" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i][j].ToString().Trim()) + "</FONT></TD>";
							break;
						case 1:
							goto case 0;
						case 2:
							str1 = str1 + "<TD><FONT size=2 >" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i][2].ToString().Trim() + ds.Tables[0].Rows[i][3].ToString().Trim()) + "</FONT></TD>";
							break;
						case 4:
							str1 = str1 + "<TD><FONT size=2 >" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i][4].ToString().Trim() + ds.Tables[0].Rows[i][5].ToString().Trim()) + "</FONT></TD>";
							break;
						case 6:
							goto case 0;
						case 7:
							goto case 0;
					}
				}
				str1+="</TR>";
				panSupplier1.Controls.Add(new LiteralControl(str1));  
			}				
			conn.Close();
			ds.Dispose();
			myAD.Dispose();
		}
		/// <summary>
		/// Fills both year lists starting from the current year minus 1911 and going down at most
		/// ten years, stopping below 94. It then selects today in all six lists. Years under 100
		/// get a leading zero so every entry has three characters. For example, a count of 99 gives
		/// "099" down to "094", six entries.
		/// </summary>
		private void getdate()
		{
			int year = DateTime.Now.Year - 1911;
			int month = DateTime.Now.Month;
			int day = DateTime.Now.Day;
		
			D_REC_Y.Items.Clear();
			D_DIS_Y.Items.Clear();
			for (int i= year ;i >= (year - 10) ;i--)
			{
				if (i < 94)
				{
					break;
				}
				if (i < 100)
				{
					D_REC_Y.Items.Add(new ListItem("0" + i.ToString()));
					D_DIS_Y.Items.Add(new ListItem("0" + i.ToString()));
				}
				else
				{
					D_REC_Y.Items.Add(new ListItem(i.ToString()));
					D_DIS_Y.Items.Add(new ListItem(i.ToString()));
				}
			}
			
			D_REC_Y.SelectedIndex=0;
			// Month and day are chosen by position, so those lists must hold their values in order
			// starting from the first month and day.
			D_REC_M.SelectedIndex=month - 1;
			D_REC_D.SelectedIndex=day - 1;
			
			D_DIS_Y.SelectedIndex=0;
			D_DIS_M.SelectedIndex=month - 1;
			D_DIS_D.SelectedIndex=day - 1;
		}
		/// <summary>
		/// Validates the four inputs and then saves the acceptance record. Depending on T_State it
		/// inserts or updates, in one transaction together with resetting the declaration's edit
		/// state.
		/// </summary>
		private void Button3_Click(object sender, System.EventArgs e)
		{
			string[] instr = { T_opinion.Text,T_NAME.Text,T_ACCNO1.Text,T_ACCNO2.Text} ;
			string ErrMsg;
			// Any listed punctuation in any of the four fields stops the save before the empty
			// check runs.
			ErrMsg = Public.CheckString(instr);
			if(ErrMsg !="")
			{
				Response.Write("<script>alert('程序中斷訊息：\\n您所輸入的字串中包含不被系統接受的字元，請修正！');</script>");
				return;
			}
			if(T_opinion.Text =="" || T_NAME.Text =="" || T_ACCNO1.Text==""|| T_ACCNO2.Text=="")
			{
				Response.Write("<script>alert('程序中斷訊息：\\n備查意見或建檔人員或核准文號未輸入，請修正！');</script>");
				return;
			}
			else
			{
				string strDate_REC;
				string strDate_DIS;
				// Dates are joined back into the seven-character form read in B_Accept_Click, e.g.
				// "099" + "03" + "15".
				strDate_REC=(D_REC_Y.SelectedValue+ D_REC_M.SelectedValue+ D_REC_D.SelectedValue);
				strDate_DIS=(D_DIS_Y.SelectedValue+ D_DIS_M.SelectedValue+ D_DIS_D.SelectedValue);
			
				string strSql;
				strSql="";
				if (T_State.Text=="0")
				{
					strSql = strSql + " insert Junk_Accept (Junk_ID , Junk_Opinion , Accept_Date , Dispatch_Date , Accept_No1 ,Accept_No2 , Creat_Name , Creat_Date) values ( ";
					strSql = strSql + " @Junk_ID , @Junk_Opinion, @Accept_Date, @Dispatch_Date, @Accept_No1, @Accept_No2, @Creat_Name, getdate() ) ";
				}
				else
				{
					strSql = strSql + " update Junk_Accept Set Junk_Opinion=@Junk_Opinion, Accept_Date=@Accept_Date, Dispatch_Date=@Dispatch_Date ,Accept_No1 =@Accept_No1 ,Accept_No2=@Accept_No2,Creat_Name=@Creat_Name , Edit_Name=@Edit_Name,Edit_Date=getdate() ";
					strSql = strSql + " where Junk_id = @Junk_ID ";
				}

				string strSql_junk;
				strSql_junk=" update Junk_State set Edit_state='0' where id=@Junk_ID ";
			
				string sql_pu;
				// Both statements run in one batch. With XACT_ABORT ON a runtime error rolls back
				// the whole transaction, so the acceptance row and the edit-state change are kept
				// or lost together.
				sql_pu = " SET XACT_ABORT ON BEGIN TRAN " + strSql + strSql_junk + " IF @@ERROR <> 0  ROLLBACK TRAN ELSE  COMMIT TRAN  ";
				System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(sql_pu,conn);
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Junk_ID", L_ID.Text));
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Junk_Opinion", T_opinion.Text));
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Accept_Date", strDate_REC));
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Dispatch_Date", strDate_DIS));
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Accept_No1", T_ACCNO1.Text));
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Accept_No2", T_ACCNO2.Text));
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Creat_Name", T_NAME.Text));
				// @Edit_Name is sent in both cases, but only the update text refers to it.
				myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Edit_Name", T_logName.Text));
				try
				{
					if (conn.State == ConnectionState.Closed) conn.Open();
					myCommand.ExecuteNonQuery();
					Response.Write("<script>alert('資料處理完成。');</script>");
					// Hiding the save button after success stops the same form from being
					// submitted again from this page.
					Button3.Visible = false;
				}
				catch (System.Data.SqlClient.SqlException SQLexc)
				{
					// On a database error the SQL Server error number is shown and the browser
					// goes back one page.
					Response.Write("<script>alert('資料儲存失敗。代碼：" + SQLexc.Number.ToString() + "');history.go(-1);</script>");
				}
				finally
				{
					conn.Close();
				}
			}
		}

		private void B_Edit_Click(object sender, System.EventArgs e)
		{
			// Passes the loaded serial from L_ID as the ID, not the text currently in T_ID.
			Response.Redirect("../Toxic2/E_Junk_State.aspx?ID=" + L_ID.Text);
			Response.End();
		}
	}
}
