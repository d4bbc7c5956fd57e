using UnityEngine;
using System;
using System.Text;
using System.Collections;

/// <summary>
/// PrivoZo Game API 관련 유틸리티입니다. 공지사항, 이벤트, 신고센터, 이용약관 화면의 URL을 제공하고 인증 쿠키 정보를 PlayerPrefs에 저장합니다.
/// </summary>
public class PrivoZoAPI : System.Object
{
	/// <summary>
	/// 마켓구분 enum 형식
	/// </summary>
	/// <remarks>
	/// AppleStore, 		///- 앱스토어,
	/// GooglePlay, 		///- 구글플레이,
	/// TStore, 			///- 티스토어,
	/// NStore,				///- NStore,
	/// Olleh,				///- Olleh,
	/// UStore,				///- U+Store,
	/// other				///- 기타.
	/// </remarks>
	public enum Market {
		AppleStore = 1,
		GooglePlay = 2,
		TStore = 3,
		NStore = 4,
		Olleh = 5,
		UStore = 6,
		other = 90,
	}

	/// <summary>
	/// 외부 및 내부 플랫폼 계정 구분입니다.
	/// </summary>
	/// <remarks>
	/// KAKAO는 KAKAO Login,
	/// NAVER는 NAVER Login,
	/// PUPU는 Privozo Login.
	/// </remarks>
	public enum Platform {
		KAKAO = 0,
		NAVER = 1,
		PRIVOZO = 2,
	}

	/// <summary>
	/// 통화 종류.
	/// </summary>
	/// <remarks>
	/// KRW - 원화, 
	/// USD - 달러.
	/// </remarks>
	public enum Rate {
		KRW = 0,
		USD = 1,
	}

	/// <summary>
	/// 상품 결제 상태.
	/// </summary>
	/// <remarks>
	/// Success - 성공, 
	/// Fail    - 실패.
	/// </remarks>
	public enum State {
		Success = 1,
		Fail = 2,
	}

	/// <summary>
	/// 서버에서 수신한 데이터의 결과 코드 형식 enum
	/// </summary>
	/// <remarks>
	/// Success = 100,					///- 성공
	/// ExistOrder = 801,				///- 이미 성공된 거래(거래중복)
	/// NoRecordOrAlreadyRefund = 802,	///- 해당결재 기록없음 또는 이미 환불된 상태
	///       
	/// AuthorizeFail = 901,			///- 인증실패, 파라미터 필요
	/// NotExistMember = 902,			///- 멤버 존재하지 않음
	/// InCancellation = 903,			///- 탈퇴 처리중 (탈퇴 15일전 유예기간)
	/// CompletelyCancellation = 904,	///- 탈퇴 처리중 (완전탈퇴)
	/// FreezingAccount = 905,			///- 어뷰저 계정 동결 (제재사유)
	/// FreezeAccountOrNoFreezeMessage = 906,	///- 어뷰저 계정이거나 어뷰저 메시지 없음
	/// NotExistGameCode = 907,			///- 존재하지 않는 게임코드
	/// DataBaseError = 908,			///- DB에러
	/// ParameterError = 909			///- 파라미터 에러            
	/// </remarks>
	public enum ResultCode {
		Success = 100,

		ExistOrder = 801,
		NoRecordOrAlreadyRefund = 802,

		AuthorizeFail = 901,
		NotExistMember = 902,
		InCancellation = 903,
		CompletelyCancellation = 904,
		FreezingAccount = 905,
		FreezeAccountOrNoFreezeMessage = 906,
		NotExistGameCode = 907,
		DataBaseError = 908,
		ParameterError = 909,
	}

	/// <summary>
	/// 상품 결재 정보 객체.
	/// </summary>
	public class PrivoZoPurchase {

		/// <summary>
		/// 외부결재 거래번호 (필수)
		/// </summary>
		public string excode { get; set; }

		/// <summary>
		/// 상품명 (필수)
		/// </summary>
		public string product { get; set; }

		/// <summary>
		/// 통화종류. (필수) Rate.KRW:원화, Rate.USD:달러
		/// </summary>
		public Rate rate { get; set; }

		/// <summary>
		/// 화면에 표시되는 상품 금액 (필수) <ex>2,000원 상품의 경우 2,000, 0.99$ 상품의 경우 0.99 ( 세금없는 순수 상품 금액 )</ex>
		/// </summary>
		public string docash { get; set; }

		/// <summary>
		/// 결제 상태 (필수) State.Success:성공, State.Fail:실패
		/// </summary>
		public State state { get; set; }

		/// <summary>
		/// 상태 부가 text정보 입력, 결제시에는 되도록 간단하게 작성 필요, 개인정보, 민감정보가 누출되지 않도록 유의 (선택)
		/// </summary>
		public string state_txt { get; set; }

		public override string ToString()
		{
			return
				string.Format("excode={0}, product={1}, rate={2}, docash={3}, state={4}, state_txt={5}",
					excode, product, rate.ToString(), docash, state.ToString(), state_txt);
		}

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="product">상품명 (필수)</param>
		/// <param name="rate">통화종류. (필수) Rate.KRW:원화, Rate.USD:달러</param>
		/// <param name="docash">화면에 표시되는 상품 금액 (필수) <ex>2,000원 상품의 경우 2,000, 0.99$ 상품의 경우 0.99 ( 세금없는 순수 상품 금액 )</ex></param>
		/// <param name="excode">외부결재 거래번호 (필수)</param>
		/// <param name="state">결제 상태 (필수)</param>
		/// <param name="state_txt">상태 부가 text정보 입력, 결제시에는 되도록 간단하게 작성 필요, 개인정보, 민감정보가 누출되지 않도록 유의 (선택)</param>
		public PrivoZoPurchase(string product, Rate rate, string docash, string excode, State state, string state_txt = "") {
			this.product = product;
			this.rate = rate;
			this.docash = docash;
			this.excode = excode;
			this.state = state;
			this.state_txt = state_txt;
		}
	}

	/// <summary>
	/// Shared slot for purchase data. Nothing in this class reads or writes it.
	/// </summary>
	public static PrivoZoPurchase Purchase;

	/// <summary>
	/// 서버에서 수신한 인증 및 결제 요청 리턴 값을 문자열로 변환합니다.
	/// </summary>
	/// <param name="code">서버에서 수신한 결과값</param>
	/// <returns>결과 코드에 해당하는 문자열을 리턴합니다.</returns>
	private static string ResolveCode(string code)
	{
		// Text that does not parse becomes 99999, which matches no ResultCode and falls to the
		// default message.
		int resultCode = StrToInt(code);
		switch ( (ResultCode) resultCode) {

		case PrivoZoAPI.ResultCode.Success:
			return "成功";

		case PrivoZoAPI.ResultCode.AuthorizeFail:			//인증실패, 파라미터 필요
			return "認證失敗,需要參數";

		case PrivoZoAPI.ResultCode.NotExistMember:			//멤버 존재하지 않음
			return "該會員不存在";

		case PrivoZoAPI.ResultCode.InCancellation:			//탈퇴 처리중 (탈퇴 15일전 유예기간)
			return "在處理該會員的註銷(15天的延緩期間內)";

		case PrivoZoAPI.ResultCode.CompletelyCancellation:	//탈퇴 처리중 (완전탈퇴)
			return "在處理該會員的註銷(完全註銷)";

		case PrivoZoAPI.ResultCode.FreezingAccount:		//어뷰저 계정 동결 (제재사유)
			return "在封停該會員的帳號(逞罰處理)";

		case PrivoZoAPI.ResultCode.FreezeAccountOrNoFreezeMessage:	//어뷰저 계정이거나 어뷰저 메시지 없음
			return "已封停的帳號或者不可找到該封停訊息";

		case PrivoZoAPI.ResultCode.NotExistGameCode:		//존재하지 않는 게임코드
			return "不存在的遊戲代碼";

		case PrivoZoAPI.ResultCode.DataBaseError:			//DB에러
			return "DB錯誤";

		case PrivoZoAPI.ResultCode.ParameterError:			//파라미터 에러
			return "參數錯誤";

		case PrivoZoAPI.ResultCode.ExistOrder:				//이미 성공된 거래(거래중복)
			return "已成功的交易(交易重複)";

		case PrivoZoAPI.ResultCode.NoRecordOrAlreadyRefund:	//해당결재 기록없음 또는 이미 환불된 상태
			return "沒有該充值紀錄或者已退款的狀態";

		default:
			return "無此代碼";
		}
	}
	/// <summary>
	/// 입력한 텍스트의 인코딩값을 UTF-8으로 변환하는 메서드
	/// </summary>
	/// <param name="text">인코딩 값을 변환할 텍스트</param>
	/// <returns>UTF-8로 변환된 텍스트를 리턴</returns>
	private static string ToUTF8(string text){
		// Encodes to UTF-8 and decodes back, which returns equivalent text. A null text throws.
		return Encoding.GetEncoding("utf-8").GetString(Encoding.GetEncoding("utf-8").GetBytes(text));
	}

	/// <summary>
	/// 서버에서 리턴받은 문자열 숫자 코드를 변환
	/// </summary>
	/// <param name="str">string으로 표현된 리턴받은 숫자 코드</param>
	/// <returns>int형으로 리턴</returns>
	private static int StrToInt(string str)
	{
		// 99999 is the fallback when conversion throws. A null string does not throw;
		// Convert.ToInt32 returns 0 for it.
		int res = 99999;
 
		try { res = System.Convert.ToInt32(str); }
		catch(Exception e) { UnityEngine.Debug.Log(e); }
 
		return res;
	}

	/// <summary>
	/// 외부 마켓 enum value를 문자열로 변환하여 서버 측에 필드로 넘겨주도록 변환하는 메서드이다.
	/// </summary>
	/// <param name="market">외부마켓 enum 값</param>
	/// <returns>파싱된 문자열</returns>
	private static string MarketToString(Market market)
	{
		// A Market value cast from an undefined number returns "None".
		switch (market) {

		case Market.AppleStore:
			return "AppStore";

		case Market.GooglePlay:
			return "GooglePlay";
			
		case Market.TStore:
			return "T-Store";

		case Market.NStore:
			return "NStore";

		case Market.Olleh:
			return "OllehStore";

		case Market.UStore:
			return "U+Store";

		case Market.other:
			return "其他";

		default:
			return "None";
		}
	}

	private const string ResultFormat = 
		"[PrivozoAPI][{0}]Code={1}, Result={2}";

	public delegate void ResultDelegate(string result);

	/// <summary>
	/// Sent as the gamecode query value on every content page link.
	/// </summary>
	private const string GameCode = "20";

	//Cookies 이름
	private const string PRIVOZO_AUTH = "privozo_auth";
	private const string PRIVOZO_USERID = "privozo_userid";
	private const string PRIVOZO_RESULT = "privozo_result";

	/// <summary>
	/// 로그인페이지 url
	/// </summary>
	private const string AppLoginURL = "http://mapi.gameportal.example/api_mobile/app_login.html";
	
	/// <summary>
	/// 내부 사용자 인증 url
	/// </summary>
	private const string AppCheckAuthURL = "http://mapi.gameportal.example/api_mobile/app_checkauth.inc.php";

	/// <summary>
	/// 내부 사용자의 결제 정보를 업데이트 하는 url
	/// </summary>
	private const string AppProductSuccessURL = "http://mapi.gameportal.example/api_mobile/app_product_success.inc.php";

	/// <summary>
	/// 내부 사용자의 취소 및 환불처리 결제정보 업데이트 url
	/// </summary>
	private const string AppProductWithdrawURL = "http://mapi.gameportal.example/api_mobile/app_product_withdraw.inc.php";

	/// <summary>
	/// 외부 사용자 인증 url
	/// </summary>
	private const string App3rdPartyCheckAuthURL = "http://mapi.gameportal.example/api_mobile/app_3rdparty_checkauth.inc.php";

	/// <summary>
	/// 외부 사용자의 결제 정보를 업데이트 하는 url
	/// </summary>
	private const string App3rdPartyProductSuccessURL = "http://mapi.gameportal.example/api_mobile/app_3rdparty_product_success.inc.php";
	
	/// <summary>
	/// 외부 사용자의 취소 및 환불처리 결제정보 업데이트 url
	/// </summary>
	private const string App3rdPartyProductWithdrawURL = "http://mapi.gameportal.example/api_mobile/app_3rdparty_product_withdraw.inc.php";

	/// <summary>
	/// 게스트 로그인 url
	/// </summary>
	private const string AppGuestCheckAuthURL = "http://mapi.gameportal.example/api_mobile/app_guest_checkauth.inc.php";
	
	/// <summary>
	/// 공지사항 페이지 url
	/// </summary>
	private const string NewsURL = "http://mapi.gameportal.example/m_news/notice.html";

	/// <summary>
	/// 이벤트 페이지 url
	/// </summary>
	private const string EventURL = "http://mapi.gameportal.example/m_event/event.html";

	/// <summary>
	/// 화면에 표시할 Report창에 대한 url
	/// </summary>
	private const string ReportURL = "http://mapi.gameportal.example/m_customer/report.html";

	/// <summary>
	/// 화면에 표시할 이용약관 및 개인정보 처리방침 창에 대한 url
	/// </summary>
	private const string PolicyURL = "http://mapi.gameportal.example/api_mobile/app_policy.html";

	/// <summary>
	/// Mode 열거 값
	/// </summary>
	public enum Mode {

		/// <summary>
		/// Get_PolicyURL sends the numeric value, so changing these numbers changes the page that
		/// is requested.
		/// </summary>
		Terms = 1,						//이용약관
		PersonalMessageHandlingPolicy = 2	//개인정보처리방침
	}

	/************************************************

	LOGIN

	*************************************************/

	/// <summary>
	/// 앱 실행 시 로그인 페이지 URL. 빈 문자열을 리턴합니다.
	/// </summary>
	/// <param name="market">마켓 enum 값</param>
	/// <param name="info">추가 정보 전달(Optional)</param>
	/// <returns>빈 문자열</returns>
	public static string Get_AppLoginURL(Market market, string info = "")
	{
		// Always returns an empty string whatever the market, so callers must handle an empty URL.
		return "";
	}

	/// <summary>
	/// 내부 사용자 인증. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="privozo_Auth">사용자의 인증 값</param>
	/// <param name="market">GAME운영마켓(애플스토어 ,안드로이드 마켓), MarketType 참고</param>
	/// <param name="info">추가정보 전달(Optional)</param>
	public static IEnumerator AppCheckAuth(string privozo_Auth, Market market, string info = "")
	{
		yield return 0;
	}

	/// <summary>
	/// 결제정보 전송. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="privozo_Auth">사용자의 인증 값</param>
	/// <param name="charId">GAME캐릭터고유번호, 자사캐릭터 ID</param>
	/// <param name="exCode">외부결재 거래코드. 외부결재코드는 한번의 결재시 마다 유니크하게 생성되어야 합니다. 동일코드가 반복되지 않도록 유의바람 ex) userkey+177+timestamp+임의의난수 형식</param>
	/// <param name="productPrice">결제금액.  가공되지 않은 api에 표시할 price값 ex) 가격 =2,200원, 할인=10%이라면 "2000"</param>
	/// <param name="rate">통화종류, Rate.KRW :원화, Rate.USD :달러, 기본값 : Rate.KRW</param>
	/// <param name="doCash">상품금액, 결제창에 표시되는 상품명에 대해 실제 결재된 금액</param>
	/// <param name="market">마켓종류(애플스토어 ,안드로이드 마켓), Market Type 참고</param>
	/// <param name="state">결재상태, Success 또는 Fail로 추후 문제발생시 참조용으로 사용됨</param>
	/// <param name="date">결제일, DateTime 현재 날짜 및 시간</param>
	/// <param name="charName">GAME캐릭터 이름(Optional)</param>
	/// <param name="charLv">GAME캐릭터 레벨(Optional)</param>
	/// <param name="serverId">GAME서버 ID (Optional)</param>
	/// <param name="stateTxt">Debug용, state값의 추가 정보(Optional)</param>
	public static IEnumerator AppProductSuccess(string privozo_Auth, string charId, string exCode, string productPrice,
	                                            Rate rate, string doCash, Market market, State state, System.DateTime date,
	                                            string charName = "", string charLv = "",
	                                            string serverId = "1", string stateTxt = "" )
	{
		yield return 0;
	}

	/// <summary>
	/// 결재취소 정보 전송. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="privozo_Auth">사용자의 인증 값</param>
	/// <param name="exCode">외부결재 거래코드. 외부결재코드는 한번의 결재시 마다 유니크하게 생성되어야 합니다. 동일코드가 반복되지 않도록 유의바람 ex) userkey+177+timestamp+임의의난수 형식</param>
	/// <param name="date">결제일, DateTime 현재 날짜 및 시간</param>
	/// <param name="refundtxt">환불사유</param>
	public static IEnumerator AppProductWithdraw(string privozo_Auth, string exCode, System.DateTime date, string refundtxt = "")
	{
		yield return 0;
	}

	/************************************************
	
	PRIVATE
	
	*************************************************/

	/// <summary>
	/// 외부 사용자 인증. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="userId">사용자의 구글(external)대응 고유값</param>
	/// <param name="platform">외부 플랫폼 계정 구분, Platform enum 값</param>
	/// <param name="market">사용되는 마켓타입, MarketType 참고</param>
	/// <param name="info">추가정보 전달(Optional)</param>
	public static IEnumerator App3rdPartyCheckAuth(string userId, Platform platform, Market market, string info = "")
	{
		yield return 0;
	}

	/// <summary>
	/// 외부 사용자 결제정보 전송. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="userId">사용자의 구글(external)대응 고유값</param>
	/// <param name="charId">GAME캐릭터고유번호, 자사캐릭터 ID</param>
	/// <param name="exCode">외부결재 거래코드. 외부결재코드는 한번의 결재시 마다 유니크하게 생성되어야 합니다. 동일코드가 반복되지 않도록 유의바람 ex) userkey+177+timestamp+임의의난수 형식</param>
	/// <param name="productPrice">결제금액.  가공되지 않은 api에 표시할 price값 ex) 가격 =2,200원, 할인=10%이라면 "2000"</param>
	/// <param name="rate">통화종류, Rate.KRW :원화, Rate.USD :달러, 기본값 : Rate.KRW</param>
	/// <param name="doCash">상품금액, 결제창에 표시되는 상품명에 대해 실제 결재된 금액</param>
	/// <param name="platform">사용자의 계정인증이 정의되어있는 Platform타입 Platform.KAKAO, Platform.NAVER, Platform.PRIVOZO</param>
	/// <param name="market">마켓종류(애플스토어 ,안드로이드 마켓), Market Type 참고</param>
	/// <param name="state">결재상태, Success 또는 Fail로 추후 문제발생시 참조용으로 사용됨</param>
	/// <param name="date">결제일, DateTime 현재 날짜 및 시간</param>
	/// <param name="charName">GAME캐릭터 이름(Optional)</param>
	/// <param name="charLv">GAME캐릭터 레벨(Optional)</param>
	/// <param name="serverId">GAME서버 ID (Optional)</param>
	/// <param name="stateTxt">Debug용, state값의 추가 정보(Optional)</param>
	public static IEnumerator App3rdPartyProductSuccess(string userId, string charId, string exCode, string productPrice,
	                                                    Rate rate, string doCash,
	                                                    Platform platform, Market market, State state,
	                                                    System.DateTime date, string charName = "", string charLv= "",
	                                                    string serverId = "1", string stateTxt = "" )
	{
		yield return 0;
	}

	/// <summary>
	/// 외부 사용자 결재취소 정보 전송. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="userId">사용자의 고유값</param>
	/// <param name="exCode">외부결재 거래코드. 외부결재코드는 한번의 결재시 마다 유니크하게 생성되어야 합니다. 동일코드가 반복되지 않도록 유의바람 ex) userkey+177+timestamp+임의의난수 형식</param>
	/// <param name="date">결제일, DateTime 현재 날짜 및 시간</param>
	/// <param name="refundTxt">환불사유</param>
	public static IEnumerator App3rdPartyProductWithdraw(string userId, string exCode, System.DateTime date, string refundTxt = "")
	{
		yield return 0;
	}

	/***********************************************

	GUEST

	************************************************/
	/// <summary>
	/// 게스트 인증. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="market">사용되는 마켓타입, MarketType 참고</param>
	public static IEnumerator AppGuestCheckAuth(Market market)
	{
		yield return 0;
	}

	/************************************************

	CONTENT

	*************************************************/

	/// <summary>
	/// 공지사항.
	/// <param name="view_New">공지여부 Y시 상세 공지를 바로 볼 수 있게 됨, N이면 상세공지가 동작되지 않음</param>
	/// </summary>
	public static string Get_NewsURL(string view_New = "Y") {
		// Example: with the default argument, the result ends in
		// notice.html?view_new=Y&gamecode=20. The view_New value is inserted exactly as passed.
		return NewsURL + "?view_new=" + view_New + "&gamecode=" + GameCode;
	}

	/// <summary>
	/// 이벤트 페이지.
	/// </summary>
	public static string Get_EventURL() {
		return EventURL + "?gamecode=" + GameCode;
	}

	/// <summary>
	/// 신고센터.
	/// </summary>
	public static string Get_ReportURL(string userId, Platform platform) {
		// ToString("g") writes the enum name, such as KAKAO, not its number. userId is appended as
		// given, with no escaping.
		return ReportURL +
			"?gamecode=" + GameCode + "&platform=" + platform.ToString("g") + "&userid=" + userId;
	}

	public static string Get_PolicyURL(Mode mode) {
		// Example: Mode.Terms produces ?mode=1.
		return PolicyURL +
			"?mode=" + (int)mode;
	}

	/************************************************

	COOKIE

	*************************************************/

	/// <summary>
	/// 쿠키 정보 저장
	/// </summary>
	/// <remarks>
	/// 쿠키 문자열에서 privozo_auth, privozo_userid, privozo_result 값을 찾아 PlayerPrefs에 저장합니다.
	/// 값이 없거나 "deleted"인 항목은 저장하지 않습니다.
	/// </remarks>
	/// <param name="cookie">로그인 페이지에서 사용하는 쿠키.</param>
	public static void StoreCookies(string cookie)
	{
		// A null cookie throws here. Pairs are separated by ';' and key and value by '='.
		var info = cookie.Split(';');

		foreach (var keyValue in info) {
			var pair = keyValue.Split('=');

			// A value that itself contains '=' splits into more than two parts and is skipped, as
			// is any entry without '='.
			if (pair.Length != 2)
				continue;

			//value 값이 없을 시 저장 안 함.
			if (pair[1].Trim() == string.Empty)
				continue;

			// A value of "deleted" is skipped, so an existing stored value is kept rather than
			// cleared.
			if (pair[1].Trim() == "deleted")
				continue;

			// Keys are compared after trimming. If a key appears more than once, the last valid
			// value wins.
			if (pair[0].Trim() == PRIVOZO_AUTH) {
				PlayerPrefs.SetString(PRIVOZO_AUTH, pair[1].Trim());
			}
			if (pair[0].Trim() == PRIVOZO_USERID) {
				PlayerPrefs.SetString(PRIVOZO_USERID, pair[1].Trim());
			}
			if (pair[0].Trim() == PRIVOZO_RESULT) {
				PlayerPrefs.SetString(PRIVOZO_RESULT, pair[1].Trim());
			}
		}
	}

	/// <summary>
	/// 인증 여부.
	/// </summary>
	/// <remarks>
	/// 인증 여부를 확인한다. 인증이 되어있으면 true가 리턴된다.
	/// </remarks>
	/// <returns>인증완료한 경우 true.</returns>
	public static bool IsAuthorized() {

		// Both the auth value and the user id must be stored and non-empty. The stored result is
		// not checked.
		if (PlayerPrefs.GetString(PRIVOZO_AUTH, string.Empty) == string.Empty)
			return false;
		if (PlayerPrefs.GetString(PRIVOZO_USERID, string.Empty) == string.Empty)
			return false;

		return true;
	}

	/// <summary>
	/// GET: 인증 결과 리턴값를 리턴하는 읽기 전용 메서드
	/// </summary>
	/// <returns>저장된 인증 결과 값</returns>
	public static string GetResult()
	{
		// Returns an empty string if StoreCookies never saved a result.
		return PlayerPrefs.GetString(PRIVOZO_RESULT, string.Empty);
	}

	/// <summary>
	/// 인증 문자열을 리턴.
	/// </summary>
	/// <returns>저장된 인증 문자열.</returns>
	public static string GetAuth()
	{
		return PlayerPrefs.GetString(PRIVOZO_AUTH, string.Empty);
	}

	/// <summary>
	/// 게임유저고유번호 리턴.
	/// </summary>
	/// <returns>게임 유저의 고유 번호.</returns>
	public static string GetUserID()
	{
		return PlayerPrefs.GetString(PRIVOZO_USERID, string.Empty);
	}

	/// <summary>
	/// 게스트 로그인 처리. 한 프레임 대기만 수행합니다.
	/// </summary>
	/// <param name="market">마켓종류(애플스토어 ,안드로이드 마켓), Market Type 참고</param>
	/// <param name="resultDelegate">결과를 받을 delegate</param>
	/// <param name="info">추가 정보 전달(Optional) </param>
	public static IEnumerator GuestLogin(Market market, ResultDelegate resultDelegate, string info = "") {

		yield return 0;
	}
}
