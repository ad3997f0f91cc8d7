<%@ Page language="c#" Codebehind="Junk_Accept.aspx.cs" AutoEventWireup="false" Inherits="Toxic3.Junk_Accept" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<title>毒性化學物質廢棄聲明書備查</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Panel id="Panel1" runat="server">
				聲明書流水號：<asp:TextBox id="T_ID" runat="server"></asp:TextBox>
				<asp:Button id="B_Accept" runat="server" Text="查詢"></asp:Button>
			</asp:Panel>
			<asp:Panel id="Panel2" runat="server">
				<table border="1">
				<tr><td>流水號</td><td><asp:Label id="L_ID" runat="server"></asp:Label></td></tr>
				<tr><td>事業管制編號</td><td><asp:Label id="L_CNO" runat="server"></asp:Label></td></tr>
				<tr><td>事業名稱</td><td><asp:Label id="L_CompName" runat="server"></asp:Label></td></tr>
				<tr><td>事業地址</td><td><asp:Label id="L_CAddr" runat="server"></asp:Label></td></tr>
				<tr><td>負責人</td><td><asp:Label id="L_CBoss" runat="server"></asp:Label></td></tr>
				<tr><td>負責人身分證字號</td><td><asp:Label id="L_CBossId" runat="server"></asp:Label></td></tr>
				<tr><td>場所編號</td><td><asp:Label id="L_PlaceNo" runat="server"></asp:Label></td></tr>
				<tr><td>許可證號</td><td><asp:Label id="L_PermitNo" runat="server"></asp:Label></td></tr>
				<tr><td>運作行為</td><td><asp:Label id="L_Behavior" runat="server"></asp:Label></td></tr>
				<tr><td>場所名稱</td><td><asp:Label id="L_PCompName" runat="server"></asp:Label></td></tr>
				<tr><td>場所地址</td><td><asp:Label id="L_PAddr" runat="server"></asp:Label></td></tr>
				<tr><td>聯絡電話</td><td><asp:Label id="T_TEL" runat="server"></asp:Label></td></tr>
				<tr><td>電子郵件</td><td><asp:Label id="L_PEmail" runat="server"></asp:Label></td></tr>
				<tr><td>廢棄時間</td><td><asp:Label id="L_Time" runat="server"></asp:Label></td></tr>
				<tr><td>毒性化學物質</td><td><asp:Label id="L_Toxic" runat="server"></asp:Label></td></tr>
				<tr><td>廢棄數量</td><td><asp:Label id="L_Amount" runat="server"></asp:Label></td></tr>
				<tr><td>縣市</td><td><asp:Label id="L_City" runat="server"></asp:Label></td></tr>
				<tr><td>備註</td><td><asp:Label id="L_Note" runat="server"></asp:Label></td></tr>
				<tr><td>照片</td><td><asp:HyperLink id="HL_Photo" runat="server" Target="_blank">檢視照片</asp:HyperLink></td></tr>
				</table>
				<table border="1">
				<tr><th>序號</th><th>毒性化學物質</th><th>運作量</th><th>廢棄量</th><th>廢棄場所</th><th>備註</th></tr>
				<asp:Panel id="panSupplier1" runat="server"></asp:Panel>
				</table>
				<table border="1">
				<tr><td>備查意見</td><td><asp:TextBox id="T_opinion" runat="server"></asp:TextBox></td></tr>
				<tr><td>建檔人員</td><td><asp:TextBox id="T_NAME" runat="server"></asp:TextBox></td></tr>
				<tr><td>核准文號一</td><td><asp:TextBox id="T_ACCNO1" runat="server"></asp:TextBox></td></tr>
				<tr><td>核准文號二</td><td><asp:TextBox id="T_ACCNO2" runat="server"></asp:TextBox></td></tr>
				<tr><td>收文日期</td><td><asp:DropDownList id="D_REC_Y" runat="server"></asp:DropDownList>年<asp:DropDownList id="D_REC_M" runat="server"><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>月<asp:DropDownList id="D_REC_D" runat="server"><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem></asp:DropDownList>日</td></tr>
				<tr><td>發文日期</td><td><asp:DropDownList id="D_DIS_Y" runat="server"></asp:DropDownList>年<asp:DropDownList id="D_DIS_M" runat="server"><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>月<asp:DropDownList id="D_DIS_D" runat="server"><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem></asp:DropDownList>日</td></tr>
				</table>
				<asp:Button id="Button3" runat="server" Text="存檔"></asp:Button>
				<asp:Button id="B_Edit" runat="server" Text="修改聲明書"></asp:Button>
				<asp:TextBox id="T_State" runat="server"></asp:TextBox>
				<asp:TextBox id="T_logName" runat="server"></asp:TextBox>
			</asp:Panel>
		</form>
	</body>
</html>
