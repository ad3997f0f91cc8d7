/*
 * Static helpers used by the pages: today's date as a seven-character string, rounding a numeric
 * string to a chosen number of decimals, and a check for disallowed characters.
 */
namespace Toxic3
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Public 的摘要描述。
	/// </summary>
	public class Public : System.Web.UI.Page
	{
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region static
		/// <summary>
		/// Pads to a three-digit year and two-digit month and day. For a year count of 99, March 5
		/// gives "0990305".
		/// </summary>
		public static string getDate()
		{
			int year = DateTime.Now.Year - 1911;
			string str_year=year.ToString();
			string str_month= DateTime.Now.Month.ToString();
			string str_day= DateTime.Now.Day.ToString();

			if(str_year.Length==2)		str_year = "0"+str_year;
			if(str_month.Length==1)		str_month = "0"+str_month;
			if(str_day.Length==1)		str_day = "0"+str_day;

			return str_year + str_month + str_day;

		}
		/// <summary>
		/// Returns strNum rounded to floatNum decimals, or errNum when it is empty or cannot be
		/// parsed. A floatNum outside 0 to 6 becomes 2. With 2, "3.14159" becomes 314.159, rounds
		/// to 314, then 3.14.
		/// </summary>
		public static string IsNum(string strNum, string errNum, int floatNum)
		{
			if (strNum == "")return errNum;
			double m_rate = 10;
			double m_rate1 = 0;
			long m_rate2 = 0;
			if (floatNum > 6 || floatNum < 0) floatNum = 2;	
				
			try
			{
				// With no decimals a tiny amount is added before rounding, so an exact half such
				// as 2.5 goes up to 3 instead of rounding to even.
				if (floatNum == 0) 
					m_rate1 = System.Convert.ToInt64(double.Parse(strNum) + 0.0000001);
				else
				{
					int i;
					for (i=1;i < floatNum; i ++)
					{
						m_rate = m_rate * 10;
					}

					m_rate2 = System.Convert.ToInt64(double.Parse(strNum) * m_rate);
					strNum = m_rate2.ToString();
					m_rate1 = double.Parse(strNum) / m_rate;
				}
			}
			catch
			{
				return errNum;
			}
			return m_rate1.ToString();
		}
		/// <summary>
		/// Returns "ERR" when any string contains any listed character, otherwise an empty string.
		/// An empty array returns an empty string.
		/// </summary>
		public static string CheckString(string[] strInstr)
		{
			char[] XBadChar = { '\'', '"', '/', '\\', '<', '>' , '=' , '?' , '!' ,'&' , '@' , '?' , '*' , '-'} ;
			for (int j = 0; j <= strInstr.GetLength(0) - 1; j++)
			{
				for (int i = 0; i <= XBadChar.GetLength(0) - 1; i++)
				{
					if (strInstr[j].IndexOf(XBadChar[i].ToString()) != -1) return "ERR";
				}
			}
			return "";
		}

		#endregion static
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
