using UnityEngine;
using System;
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class ActionLog
    {
        /// <summary>
        /// 기어액션 타입 값
        /// </summary>
        [JsonProperty("category")]
        public string old_Category;

        /// <summary>
        /// 기어액션 액션
        /// </summary>
        [JsonProperty("action")]
        public string old_Action;

        /// <summary>
        /// 기어액션 터치 부가 정보
        /// </summary>
        [JsonProperty("extra")]
        public string Extra;

        /// <summary>
        /// UTC
        /// </summary>
        [JsonProperty("time")]
        public long TimeMillis;

        /// <summary>
        /// category(8bit) and action(8bit) value 
        /// </summary>
        [JsonProperty("enum")]
        public int type;

        /// <summary>
        /// Parameterless constructor gives Newtonsoft.Json a way to build the object before filling
        /// fields from the JSON keys.
        /// </summary>
        public ActionLog()
        {
        }

        /// <summary>
        /// 기어 액션 타입에 들어갈 값
        /// </summary>
        [JsonIgnore]
        public string Category
        {
            // The low 8 bits of type hold the category code; e.g. type 0x3205 gives category 5
            // (SLOT). The fallback is used only when the deserialized "category" string is null or
            // empty, so logs that carry a text category keep it as sent.
            get
            {
                if (string.IsNullOrEmpty(old_Category))
                {
                    // 뒷자리 8비트 값
                    return ((CATEGORY)(type & 0xff)).ToString();
                }
                else
                {
                    return old_Category;
                }

            }
        }

        /// <summary>
        /// 기어 액션에 들어갈 값
        /// </summary>
        [JsonIgnore]
        public string Action
        {
            get
            {
                // The action code sits above the low 8 bits, so shifting right by 8 drops the
                // category; e.g. 110 << 8 | 5 = 28165 yields 110 (SLOT_SPIN_BUTTON). A code with
                // no matching ACTION member prints as its bare number.
                if (string.IsNullOrEmpty(old_Action))
                {
                    // 앞자리 8비트 값
                    return ((ACTION)(type >> 8)).ToString();
                }
                else
                {
                    return old_Action;
                }
            }
        }
        // 제이슨 클래스 상속 받았을때 불사용. 멤버 변수 다 출력 여부
        public override string ToString()
        {
            // Goes through Category and Action rather than the raw fields, so packed-only logs
            // still print readable names.
            return string.Format("Category: {0}, Action: {1}, Extra: {2}, TimeMillis: {3}", this.Category, this.Action, this.Extra, this.TimeMillis);
        }

        /// <summary>
        /// 앞 8비트를 의미(short형)
        /// </summary>
        public enum ACTION : short
        {
            /// <summary>
            /// Members without an explicit value count up from 0, so the INIT block takes 0 to 8;
            /// inserting a member here shifts every later INIT code.
            /// </summary>
            INIT_ENTER,                 // 게임 인트로씬 진입
            INIT_CONNECTING,            // 서버로 인증 단계
            INIT_CONNECTION_ERROR,      // 인증단계 실패
            INIT_CONNECTED,             // 연결 성공
            INIT_LOADING_COMMON,        // 서버가 내려준 정보를 받은 상태
            INIT_LOADING_LOBBY,         // 로비 씬 세팅이 끝난 상태 
            INIT_SHOW_WEBVIEW,          // 이벤트 팝업 출력
            INIT_WEBVIEW_LOADED,        // 이벤트 팝업 출력
            INIT_WEBVIEW_HANDLE,        // 이벤트 팝업 출력 실패

            /// <summary>
            /// Explicit values from here on fix each code, so reordering or inserting members does
            /// not change what is logged; values above 255 still fit because the action occupies
            /// the bits above the category byte.
            /// </summary>
            LOBBY_PROFILE_BUTTON = 50,          // 로비 좌측 상단 프로필 정보
            LOBBY_BUY_BUTTON = 51,              // 로비 쇼핑 버튼
            LOBBY_SALE_BUTTON = 52,             // 로비 할인 버튼
            LOBBY_ORB_BUTTON = 53,              // 로비 갈무리 버튼
            LOBBY_FACEBOOK_BUTTON = 54,         // 로비 페이스북 버튼
            LOBBY_SETTING_BUTTON = 55,          // 로비 설정창 진입 버튼
            LOBBY_CHAT_BUTTON = 56,             // 로비 채팅 진입 버튼
            LOBBY_ALL_PLAYER_BUTTON = 57,       // 로비 슬롯 리스트 하단 All player 진입 버튼
            LOBBY_FRIENDS_BUTTON = 58,          // 로비 슬롯 리스트 하단 Friends 진입 버튼
            LOBBY_FRIEND_PROFILE = 59,          // 로비 친구목록 프로필 버튼
            LOBBY_FRIEND_REQUEST_ACCEPT = 60,   // 로비 친구 요청목록 수락 버튼
            LOBBY_FRIEND_REQUEST_DECLINE = 61,  // 로비 친구 요청목록 거절 버튼
            LOBBY_SPECIAL_BONUS_COLLECT = 62,   // 로비 스페셜 코인 수령
            LOBBY_ENTER = 63,                   // 로비 씬 진입
            LOBBY_WELCOME_REWARD = 64,          // 로비 웰컴 리워드
            LOBBY_ENTER_HIGHLIMIT = 65,         // 로비 하이리밋 방 입장
            LOBBY_EXIT_HIGHLIMIT = 66,          // 로비 하이리밋 방 퇴장
            LOBBY_CLICK_SLOT = 67,              // 로비 슬롯 리스트 하단 슬롯 선택 클릭

            SLOT_ENTER = 100,               // 슬롯 씬 진입
            SLOT_PROFILE_BUTTON = 101,      // 슬롯 좌측 상단 프로필 정보 버튼
            SLOT_BUY_BUTTON = 102,          // 슬롯 쇼핑 버튼
            SLOT_SALE_BUTTON = 103,         // 슬롯 할인 버튼
            SLOT_ORB_BUTTON = 104,          // 슬롯 갈무리 버튼
            SLOT_FACEBOOK_BUTTON = 105,     // 슬롯 페이스북 버튼
            SLOT_SETTING_BUTTON = 106,      // 슬롯 설정창 진입 버튼
            SLOT_CHAT_BUTTON = 107,         // 슬롯 채팅 진입 버튼
            SLOT_FRIEND_PROFILE = 108,      // 슬롯 친구목록 프로필 버튼
            SLOT_FRIEND_INVITE = 109,       // 슬롯 초대 버튼
            SLOT_SPIN_BUTTON = 110,         // 슬롯 스핀 버튼
            SLOT_BET_PLUS = 111,            // 슬롯 베팅 +
            SLOT_BET_MINUS = 112,           // 슬롯 베팅 -

            CHAT_SEND_BUTTON = 200,         // 채팅창 보내기 버튼

            LEVEL_UP_COLLECT_APPLY = 300,   // 레벨업시 리워드 팝업
            LEVEL_UP_COLLECT = 301,         // 레벨업시 리워드 수령

            PROFILE_EDIT_BUTTON = 500,              // 에딧 프로필 진입
            EDIT_PROFILE_PICTURE = 501,             // 에딧 프로필 사진
            EDIT_PROFILE_NAME = 502,                // 에딧 프로필 닉네임
            EDIT_PROFILE_NAME_INPUT = 503,          // 에딧 프로필 닉네임 입력
            EDIT_PROFILE_COUNTRY = 504,             // 에딧 프로필 국가
            EDIT_PROFILE_COUNTRY_SELECT = 505,      // 에딧 프로필 국가 선택
            EDIT_PROFILE_AGE = 506,                 // 에딧 프로필 나이
            EDIT_PROFILE_AGE_INPUT = 507,           // 에딧 프로필 나이 입력
            EDIT_PROFILE_GENDER = 508,              // 에딧 프로필 성별
            EDIT_PROFILE_GENDER_SELECT = 509,       // 에딧 프로필 성별 선택

            PICTURE_SELECT = 600,           // 프로필 사진 팝업 이미지 선택

            FRIEND_PROFILE_PLAY_TOGETHER_BUTTON = 700,  // 친구 프로필 함께하기 버튼
            FRIEND_PROFILE_LIKE_BUTTON = 701,           // 친구 프로필 좋아요 버튼
            FRIEND_PROFILE_ADD_FRIEND_BUTTON = 702,     // 친구 프로필 친구추가 버튼
            FRIEND_PROFILE_ACCEPT_BUTTON = 703,         // 친구 프로필 수락 버튼
            FRIEND_PROFILE_REMOVE_BUTTON = 704,         // 친구 프로필 삭제 버튼

            BUY_SHOP_BONUS_COLLECT = 800,   // 구매창 수령하기
            BUY_COINS_TAB = 801,            // 구매창 코인 탭
            BUY_MONTHLY_TAB = 802,          // 구매창 월 탭
            BUY_BUY_BUTTON = 803,           // 구매창 구매 버튼

            SALE_BUY_NOW_BUTTON = 900,      // 할인창 Buy Now 버튼

            ORB_GET_NOW_BUTTON = 901,       // 갈무리 Get Now 버튼
            ORB_CLOSE_BUTTON = 902,         // 갈무리 닫기 버튼

            SETTING_TO_LOBBY = 1000,            // 설정창 TO Lobby 버튼
            SETTING_SOUND_VOLUME_CHANGED = 1001,// 설정창 사운드 볼륨 조절
            SETTING_MUSIC_VOLUME_CHANGED = 1002,// 설정창 음악 볼륨 조절
            SETTING_PAY_TABLE = 1003,           // 설정창 Pay Table 버튼
            SETTING_LOCALIZATION = 1004,        // 설정창 Localization 버튼
            SETTING_REVIEWS = 1005,             // 설정창 Reviews 버튼
            SETTING_QNA = 1006,                 // 설정창 Q&A 버튼
            SETTING_VERSION = 1007,             // 설정창 Version 버튼

            PAY_TABLE_PREV_BUTTON = 1100,       // Pay Table 화면 이전 버튼
            PAY_TABLE_NEXT_BUTTON = 1101,       // Pay Table 화면 다음 버튼

            LOCALIZATION_LANGUAGE_SELECT = 1200,    // Language 번역 변경

            QNA_VIEW_HISTORY_BUTTON = 1300,     // 설정창 QNA 버튼
            QNA_SUBMIT_BUTTON = 1301,           // QNA 팝업 Submit 버튼
            QNA_CATEGORY = 1302,                // QNA 팝업 카테고리
            QNA_CATEGORY_SELECT = 1303,         // QNA 팝업 카테고리 선택
            QNA_MESSAGE = 1304,                 // QNA 팝업 메세지 창
            QNA_MESSAGE_INPUT = 1305,           // QNA 팝업 메세지 입력
            QNA_EMAIL = 1306,                   // QNA 팝업 이메일 창
            QNA_EMAIL_INPUT = 1307,             // QNA 팝업 이메일 입력
            QNA_HISTORY_ITEM_CLICK = 1308,      // QNA 히스토리 리스트 아이템 선택
            QNA_HISTORY_CLOSE_BUTTON = 1309,    // QNA 히스토리 닫기 버튼
            QNA_ANSWER_ADDITIONAL_BUTTON = 1310,// QNA 히스토리 추가질문 버튼
            QNA_ANSWER_OK_BUTTON = 1311,        // QNA 히스토리 확인 버튼
            QNA_ANSWER_COLLECT_BUTTON = 1312,   // QNA 히스토리 수령 버튼
            INVITE_TOUCH = 1313,                // 초대 터치
            INVITE_ = 1314,                     // 초대 보내기

            INACTIVITY_OK_BUTTON = 1400,        // 30초간 액션없이 OK 버튼
            INACTIVITY_SHOP_BUTTON = 1401,      // 30초간 액션없이 Go to Shop 버튼
            INACTIVITY_CLOSE_BUTTON = 1402,     // 30초간 액션없이 Close 버튼
            DISCONNECT_REJOIN_BUTTON = 1403,    // 중도퇴장 한 회원 현금 보상

            DAILY_BONUS_COLLECT_BUTTON = 1500,  // 데일리 보너스 수령

            LOTTERY_QUICK_PICK_BUTTON = 1600,   // 개인로비 복권 빠른선택
            LOTTERY_BUY_TICKET_BUTTON = 1601,   // 개인로비 복권 티켓 구매
            WHEEL_SPIN_BUTTON = 1602,           // 공유로비 운명의휠 스핀
            CATEGORY_PAYMENT = 1603,            // 결제 관련 로그

            PAYMENT_START_PURCHASE_PRODUCT = 1700,      // 결제가 활성화 상태
            PAYMENT_CREATE_PRODUCT_PURCHASE = 1701,     // MC 서버에 구매 상품 등록
            PAYMENT_ON_PURCHASE_FINISHED = 1702,        // Google 결제 성공
            PAYMENT_UPDATE_PURCHASE_STATUS = 1703,      // MC 서버에 결제 상품 상태 변경
            PAYMENT_FINISH_PURCHASE = 1704,             // 결제 최종 성공

            IMAGE_DOWNLOAD_START = 1800,    // 이미지 다운로드 성공 수 카운트
            IMAGE_DOWNLOAD_END = 1801,      // 이미지 다운로드 성공 수 카운트
            IMAGE_DOWNLOAD_FAIL = 1802,     // 이미지 다운로드 실패 수 카운트

            ASSET_DOWNLOAD_START = 1900,    // Asset 다운로드 성공 수 카운트
            ASSET_DOWNLOAD_END = 1901,      // Asset 다운로드 성공 수 카운트
            ASSET_DOWNLOAD_FAIL = 1902,     // Asset 다운로드 실패 수 카운트

            POPUP_CLOSE = 2000,         // POPUP 통계
            POPUP_OPEN = 2001,          // POPUP 통계

            APP_CLOSE = 2002,           // 게임 강제종료 또는 니모닉을 통해 종료

            NETWORK_SEND = 2100,        // 서버로 Request Json 패킷을 전송
            NETWORK_RECEIVE = 2101,     // 서버로 Response Json 패킷을 받음
            NETWORK_ERROR = 2102,       // 서버로 Json 패킷을 받지못한 경우

            NETWORK_WAIT_UI_SHOW = 2200,    // NETWORK_WAIT UI 보여줌
            NETWORK_WAIT_UI_HIDE = 2201,    // NETWORK_WAIT UI 숨김

            NETWORK_ERROR_UI_SHOW = 2202,   // NETWORK_ERROR UI 보여줌
            NETWORK_ERROR_UI_HIDE = 2203,   // NETWORK_ERROR UI 숨김

            NEWS_CLICK = 2300,          // 알림 클릭 - 이벤트 
            SELECT_PICTURE = 2400, SELECT_BOX_COUNTRY_SELECTED = 2401, SELECT_BOX_GENDER_SELECTED = 2402, COLLECTBONUS = 2403, STORE_SPECIAL_BONUS_ACCEPT_REWARD = 2404,

            /// <summary>
            /// Codes of 10000 and up need 14 bits, so packing them with the category byte requires
            /// an int-sized type field, which the JSON "enum" value is.
            /// </summary>
            USER_BANNED = 10000,    // 계정이 차단 당함 (서버)
            DUPLICATE_LOGIN = 10001,// 중복로그인 (서버)

            VERSION_STATUS = 10002, // 버전 상태경고 로그 (서버)
            CHECK_FIRST_BUY = 10003,// 첫구매 여부 확인 (서버)
            PAYMENT_COUPON = 10004, // Coupon 적용 (서버)
            SALE_BUTTON = 10005,    // SalePopup 딥링크 클릭(코인, 방,)
            MAIL_KIND = 10006,      // 보낸 Mail 종류(0 맨처음 유저들에게 보내는 코인 관리 게시판 등록 메일, 1 비정상 종료시 보내는 Mail)
            ROOM_INFO = 10007,      // 유저 로비 이동, 슬롯 이동, 로비방이동 및 슬롯 종료 (서버) 
            DISCONNECT = 10008,     // 중도퇴장 (서버)
            SUCCEED = 10009,        // 클라이언트가 서버에 요청, 서버로부터 응답 받은 횟수 (서버)
        };

        /// <summary>
        /// 뒤 8비트를 의미(byte형)
        /// </summary>
        public enum CATEGORY : byte
        {
            /// <summary>
            /// CATEGORY is a byte, so at most 256 categories fit the low 8 bits; values must stay
            /// in 0 to 255 for the mask in Category to recover them.
            /// </summary>
            INIT = 0,
            LOBBY = 1,
            DAILY_BONUS = 2,
            LOTTERY = 3,
            WHEEL = 4,
            SLOT = 5,
            CHAT = 6,
            LEVEL_UP = 7,
            PROFILE = 8,
            EDIT_PROFILE = 9,
            PICTURE = 10,
            FRIEND_PROFILE = 11,
            BUY = 12,
            SALE = 13,
            ORB = 14,
            SETTING = 15,
            PAY_TABLE = 16,
            LOCALIZATION = 17,
            QNA = 18,
            QNA_HISTORY = 19,
            QNA_ANSWER = 20,
            INACTIVITY = 21,
            PAYMENT = 22,
            DISCONNECT = 23,
            SERVER = 24,
            UNKNOWN = 25,   // 서버
            M_LOGIN = 26,   // 서버
            M_GET_NEAR_PLAYER = 27, // 서버
            M_CREATE_PRODUCT_PURCHASE = 28, // 서버
            M_FINISH_PRODUCT_PURCHASE = 29, // 서버
            M_GET_PRODUCT_LIST = 30,    // 서버
            M_RECEIVE_COIN_TO_MAIL = 31,    // 서버
            M_PAYMENT_WELCOME_REWARD = 32, // 서버
            M_CREATE_GAME = 33, // 서버
            M_JOIN_GAME = 34,
            SELECT_PICTURE = 35, SELECT_BOX = 36, BONUSCOIN = 37, Marketing = 38,
        };
    }

    public class AssetInfo
    {
        [ JsonProperty( "base_url" ) ]
        public string BaseUrl;

        [ JsonProperty( "normal_slot_list" ) ]
        public SlotBundleInfo[] NormalSlotList;

        [JsonProperty( "hilimit_slot_list" ) ]
        public SlotBundleInfo[] HilimitSlotList;
    }

    /// <summary>
    /// 파산 오퍼 팝업 처리
    /// </summary>
    public class BankruptOffer
    {
        /// <summary>
        /// 상품 번호
        /// </summary>
        [JsonProperty("product_id")]
        public int ProductId;

        /// <summary>
        /// 보상 코인 종류
        /// </summary>
        [JsonProperty("type")]
        public OfferType Type;

        /// <summary>
        /// 상품 가격
        /// </summary>
        [JsonProperty("price")]
        public float Price;

        /// <summary>
        /// 보상 베팅
        /// </summary>
        [JsonProperty("bet")]
        public int Bet;

        /// <summary>
        /// 보상 스핀
        /// </summary>
        [JsonProperty("spin")]
        public int Spin;

        /// <summary>
        /// 광고 시청 타입
        /// </summary>
        [JsonProperty("free")]
        public float Free;

        /// <summary>
        /// google product tag
        /// </summary>
        [JsonProperty("gp_name")]
        public string GpName;

        /// <summary>
        /// 보상에 사용될 심볼 베팅
        /// </summary>
        [JsonProperty("symbol_bet", NullValueHandling = NullValueHandling.Ignore)]
        public int[] SymbolBet;

        /// <summary>
        /// 파산 오퍼 팝업 처리
        /// </summary>
        /// <param name="productId">상품 번호</param>
        /// <param name="type">보상 코인 종류</param>
        /// <param name="price">상품 가격</param>
        /// <param name="bet">보상 베팅</param>
        /// <param name="spin">보상 스핀</param>
        /// <param name="free_">광고 시청 타입</param>
        public BankruptOffer(int productId, OfferType type, float price, int bet, int spin, float free_, string gpName)
        {
            // gp_name is the only string here; SymbolBet is not set by this constructor and stays
            // null until filled by deserialization, where a null JSON value is skipped.
            ProductId = productId;
            Type = type;
            Price = price;
            Bet = bet;
            Spin = spin;
            Free = free_;
            GpName = gpName;


        }

        /// <summary>
        /// 구조체 상세 정보
        /// </summary>
        /// <returns>구조체 상세 정보</returns>
        public override string ToString()
        {
            return string.Format("product_id: {0}, type: {1}, price: {2}, bet: {3}, spin: {4}, free: {5}, gpName:{6}", ProductId, Type, Price, Bet, Spin, Free, GpName);
        }

        /// <summary>
        /// [FREE_SPIN] 무료스핀 상품
        /// </summary>
        public enum OfferType : int
        {
            /// <summary>
            /// 동영상 보고 보상받기 상품
            /// </summary>
            WATCH_AD,

            /// <summary>
            /// 광고보고 무료 스핀
            /// </summary>
            FREE_SPIN,
        };
    }

    /// <summary>
    /// 슬롯 정보
    /// </summary>
    public class BettingDepth
    {
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="uuid">uuid</param>
        /// <param name="bet_level">bet_level</param>
        /// <param name="lobby_room_type">lobby_room_type</param>
        /// <param name="bet_coin">bet_coin</param>
        /// <param name="bet_type">bet_type</param>
        /// <param name="limit_user_level">limit_user_level</param>
        /// <param name="symbol">symbol</param>
        public BettingDepth(int id, string uuid, int bet_level, int lobby_room_type, long bet_coin, int bet_type, int limit_user_level, int symbol)
        {
            Id = id;
            Slot_Uuid = uuid;
            Bet_Level = bet_level;
            // The int is cast to LobbyRoom without a range check, so an undefined room number is
            // kept as a raw enum value.
            Lobby_Room_Type = (LobbyRoom)lobby_room_type;
            Bet_Coin = bet_coin;
            Bet_Type = bet_type;
            Limit_User_Level = limit_user_level;
            Bet_Symbol = symbol;
        }

        /// <summary>
        /// 주번호
        /// </summary>
        [JsonProperty("id")]
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// 슬롯 uuid
        /// </summary>
        [JsonProperty("uuid")]
        public string Slot_Uuid
        {
            get;
            set;
        }

        /// <summary>
        /// 슬롯 betting level
        /// </summary>
        [JsonProperty("bet_level")]
        public int Bet_Level
        {
            get;
            set;
        }

        /// <summary>
        /// 룸 타입
        /// </summary>
        [JsonProperty("lobby_room_type")]
        public LobbyRoom Lobby_Room_Type
        {
            get;
            set;
        }

        /// <summary>
        /// 슬롯 베팅 코인
        /// </summary>
        [JsonProperty("bet")]
        public long Bet_Coin
        {
            get;
            set;
        }

        /// <summary>
        /// 코인의 종류 0 = SLOT 1 = LOBBY
        /// </summary>
        [JsonProperty("bet_type")]
        public int Bet_Type
        {
            get;
            set;
        }

        /// <summary>
        /// 플레이를 하기 위한 레벨
        /// </summary>
        [JsonProperty("limit_user_level")]
        public int Limit_User_Level
        {
            get;
            set;
        }

        /// <summary>
        /// 슬롯
        /// </summary>
        [JsonProperty("symbol")]
        public int Bet_Symbol
        {
            get;
            set;
        }

        /// <summary>
        /// 정보 보기
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Id: {0}, Slot_Uuid: {1}, Bet_Level: {2}, Lobby_Room_Type: {3}, Bet_Coin: {4}, Bet_Type: {5}, Limit_User_Level: {6}, Bet_Symbol: {7}", Id, Slot_Uuid, Bet_Level, Lobby_Room_Type, Bet_Coin, Bet_Type, Limit_User_Level, Bet_Symbol);
        }
    }

    public class BuyReward
    {
        
    }

    public class Coupon
    {
        public enum CouponType
        {
            MULTIPLE = 1,
            PERCENT = 2
        }

        public enum CouponApplyType
        {
            SEASON_OFFER = 1,
            PRODUCT = 2,
            EVENT = 3
        }

        /// <summary>
        /// expiry_date is kept as a plain int; Type corresponds to CouponType values 1 or 2, though
        /// the property stays an int.
        /// </summary>
        public Coupon(int type, string name, int increment, int expiry_date)
        {
            Type = type;
            Name = name;
            Increment = increment;
            ExpiryDate = expiry_date;
        }

        /// <summary>
        /// Setters are private, so after construction these values can change only through
        /// deserialization, where Newtonsoft.Json uses the [JsonProperty] attribute.
        /// </summary>
        [JsonProperty("type")]
        public int Type
        {
            get;
            private set;
        }

        [JsonProperty("name")]
        public string Name
        {
            get;
            private set;
        }

        [JsonProperty("increment")]
        public int Increment
        {
            get;
            private set;
        }

        [JsonProperty("expiry_date")]
        public int ExpiryDate
        {
            get;
            private set;
        }
    }

    public class CouponEvent
    {
        public CouponEvent(int id, string name, int type, Coupon couponData)
        {
            Id = id;
            Name = name;
            Type = type;
            CouponData = couponData;
        }

        [JsonProperty("id")]
        public int Id
        {
            get;
            set;
        }

        [JsonProperty("name")]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty("type")]
        public int Type
        {
            get;
            set;
        }

        [JsonProperty("coupon")]
        public Coupon CouponData
        {
            get;
            set;
        }

        public enum CouponEventType
        {
            ALL = 1,
            PAYMENT_EXPERIENCED = 2
        }
    }

    [Obsolete]
    public class DailyBonus
    {
        /// <summary>
        /// 보상 종류
        /// </summary>
        public enum BonusType : int
        {
            COIN = 0,           // 코인
            LOTTERY = 1,        // 복권
            WHEEL = 2,          // 휠
        };

        public DailyBonus(int day, int type, long coin, int lottery, int wheel1, int wheel2, int wheel3, int wheel4)
        {
            Day = day;
            // The int is cast to BonusType unchecked; a type outside 0 to 2 keeps its number and
            // prints as that number in ToString.
            Type = (BonusType)type;
            Coin = coin;
            Lottery = lottery;
            Wheel1 = wheel1;
            Wheel2 = wheel2;
            Wheel3 = wheel3;
            Wheel4 = wheel4;
        }

        /// <summary>
        /// 일차
        /// </summary>
        [JsonProperty("day")]
        public int Day
        {
            get;
            set;
        }

        /// <summary>
        /// 보상 종류
        /// </summary>
        [JsonProperty("type")]
        public BonusType Type
        {
            get;
            set;
        }

        /// <summary>
        /// 코인
        /// </summary>
        [JsonProperty("coin")]
        public long Coin
        {
            get;
            set;
        }

        /// <summary>
        /// 로터리
        /// </summary>
        [JsonProperty("lottery")]
        public int Lottery
        {
            get;
            set;
        }

        /// <summary>
        /// 휠 당첨번호
        /// </summary>
        [JsonProperty("wheel_1")]
        public int Wheel1
        {
            get;
            set;
        }

        /// <summary>
        /// 휠 당첨번호
        /// </summary>
        [JsonProperty("wheel_2")]
        public int Wheel2
        {
            get;
            set;
        }

        /// <summary>
        /// 휠 당첨번호
        /// </summary>
        [JsonProperty("wheel_3")]
        public int Wheel3
        {
            get;
            set;
        }

        /// <summary>
        /// 휠 당첨번호
        /// </summary>
        [JsonProperty("wheel_4")]
        public int Wheel4
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("Day: {0}, Type: {1}, Coin: {2}, Lottery: {3}, Wheel1: {4}, Wheel2: {5}, Wheel3: {6}, Wheel4: {7}", Day, Type, Coin, Lottery, Wheel1, Wheel2, Wheel3, Wheel4);
        }
    }

    public class DailyBonus2
    {
        /// <summary>
        /// 인덱스
        /// </summary>
        [JsonProperty("id")]
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// 어떤 종류의 보상 데이터
        /// </summary>
        [JsonProperty("type")]
        public RewardType Reward
        {
            get;
            set;
        }

        /// <summary>
        /// 메인 화면에서 나오는 배경 종류
        /// </summary>
        [JsonProperty("color")]
        public BGColorType BGColor
        {
            get;
            set;
        }

        /// <summary>
        /// 보상 양
        /// </summary>
        [JsonProperty("amount")]
        public long Amount
        {
            get;
            set;
        }

        /// <summary>
        /// 해당 보상 나올 확률
        /// </summary>
        [JsonProperty("prob")]
        public int Prob
        {
            get;
            set;
        }

        /// <summary>
        /// if 일당 보상시 calc by total reward
        /// </summary>
        [JsonProperty("value")]
        public float Value
        {
            get;
            set;
        }


        public enum RewardType
        {
            Coin = 0,
        }

        public enum BGColorType
        {
            /// <summary>
            /// Blue, Pulple and Red follow implicitly as 1, 2 and 3; the JSON "color" number maps
            /// by this order.
            /// </summary>
            Green = 0,
            Blue,
            Pulple,
            Red,
        }

        public DailyBonus2(int id, int reward, int bgcolor, long amount, int prob, float value)
        {
            Id = id;
            // Both casts are unchecked; RewardType defines only Coin, so any other reward value is
            // carried as an unnamed enum value.
            Reward = (RewardType)reward;
            BGColor = (BGColorType)bgcolor;
            Amount = amount;
            Prob = prob;
            Value = value;
        }

        public override string ToString()
        {
            return string.Format("Id: {0}, Reward: {1}, BGColor: {2}, Amount: {3}, Prob: {4}, Value: {5}", Id, Reward, BGColor, Amount, Prob, Value);
        }
    }

    public class DateTimeResponse
    {
        [JsonProperty("date_time")]
        public DateTime DateTime;

        public DateTimeResponse(DateTime dateTime)
        {
            DateTime = dateTime;
        }
    }

    public class DisconnectedReward
    {
        [JsonProperty("coin")]
        public long Coin;
    }

    public class EventPopupData
    {
        public enum EVENT_POPUP_TYPE
        {
            NOTICE = 0,
            COIN_SHOP = 1,
            GAME_SLOT = 2,
            GOOGLE_PAYMENT_PAGE = 3,
            FACEBOOK_LOGIN = 4,
            APP_UPDATE = 5,
            WEB_VIEW = 6,
        }

        /// <summary>
        /// type holds an EVENT_POPUP_TYPE number, stored as an int, so values the enum does not
        /// define pass through unchanged.
        /// </summary>
        public EventPopupData(int id, string image_url, int type, string data, int view_type)
        {
            Id = id;
            ImageUrl = image_url;
            Type = type;
            Data = data;
            ViewType = view_type;
        }

        /// <summary>
        /// Empty strings instead of null, so ToString and callers reading ImageUrl or Data see ""
        /// for a blank popup.
        /// </summary>
        public EventPopupData()
        {
            Id = 0;
            ImageUrl = string.Empty;
            Type = 0;
            Data = string.Empty;
            ViewType = 0;
        }

        [JsonProperty("id")]
        public int Id
        {
            get;
            private set;
        }

        [JsonProperty("image_url")]
        public string ImageUrl
        {
            get;
            private set;
        }

        [JsonProperty("type")]
        public int Type
        {
            get;
            private set;
        }

        [JsonProperty("data")]
        public string Data
        {
            get;
            private set;
        }

        [JsonProperty("view_type")]
        public int ViewType
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return string.Format("id: {0}, image_url: {1}, type: {2}, data: {3}, view_type: {4}", Id, ImageUrl, Type, Data, ViewType);
        }
    }

    public class FacebookEvent
    {
        public enum Type
        {
            COIN,
            NEWS,
            FREE_SPIN
        }

        public int Id;
        public Type EventType;
        public int EventId;
        public Int64 iValue;
        public string sValue;
        public DateTime? StartDate;
        public DateTime? EndDate;
    }

    public class FacebookEventResult
    {
        /// <summary>
        /// 상태 값
        /// </summary>
        public enum StatusType
        {
            NORMAL,
            DUPLICATED,
            ENDED,
        };

        /// <summary>
        /// 페이스북 이벤트 타입
        /// </summary>
        [JsonProperty("type")]
        public FacebookEvent.Type Event;

        /// <summary>
        /// 지급전 코인
        /// </summary>
        [JsonProperty("old_coin", NullValueHandling = NullValueHandling.Ignore)]
        public Int64? OldCoin;

        /// <summary>
        /// 지급 후 코인
        /// </summary>
        [JsonProperty("new_coin", NullValueHandling = NullValueHandling.Ignore)]
        public Int64? NewCoin;

        /// <summary>
        /// 지급 News
        /// </summary>
        [JsonProperty("news", NullValueHandling = NullValueHandling.Ignore)]
        public int? NewsId;

        /// <summary>
        /// 지급 Spin
        /// </summary>
        [JsonProperty("count", NullValueHandling = NullValueHandling.Ignore)]
        public int? SpinCount;

        [JsonProperty("uuid", NullValueHandling = NullValueHandling.Ignore)]
        public string SlotUuid;

        /// <summary>
        /// 지급 상태
        /// </summary>
        [JsonProperty("status")]
        public StatusType Status;
    }

    public class FacebookUserInfo
    {
        public FacebookUserInfo(string id, string email, string locale, string location, int gender, string age_range, string first_name, string last_name, string picture)
        {
            Id = id;
            Email = email;
            Locale = locale;
            Location = location;
            Gender = gender;
            AgeRange = age_range;
            FirstName = first_name;
            LastName = last_name;
            // FullName is built once here; later changes to FirstName or LastName do not update
            // it. A null part leaves a leading or trailing space.
            FullName = string.Format("{0} {1}", first_name, last_name);
            Picture = picture;
        }

        [JsonProperty("id")]
        public string Id
        {
            get;
            set;
        }

        [JsonProperty("email")]
        public string Email
        {
            get;
            set;
        }

        [JsonProperty("locale")]
        public string Locale
        {
            get;
            set;
        }

        [JsonProperty("location")]
        public string Location
        {
            get;
            set;
        }

        [JsonProperty("gender")]
        public int Gender
        {
            get;
            set;
        }

        [JsonProperty("age_range")]
        public string AgeRange
        {
            get;
            set;
        }

        [JsonProperty("first_name")]
        public string FirstName
        {
            get;
            set;
        }

        [JsonProperty("last_name")]
        public string LastName
        {
            get;
            set;
        }

        [JsonProperty("full_name")]
        public string FullName
        {
            get;
            set;
        }

        [JsonProperty("picture")]
        public string Picture
        {
            get;
            set;
        }
    }

    public class FAQ
    {
        public FAQ(int id, int category, string question_ten, string question_tch, string question_ttr, string answer_ten, string answer_tch, string answer_ttr)
        {
            Id = id;
            Category = category;
            QuestionTEN = question_ten;
            QuestionTCH = question_tch;
            QuestionTTR = question_ttr;
            AnswerTEN = answer_ten;
            AnswerTCH = answer_tch;
            AnswerTTR = answer_ttr;
        }

        [JsonProperty("id")]
        public int Id
        {
            get;
            set;
        }

        [JsonProperty("category")]
        public int Category
        {
            get;
            set;
        }

        [JsonProperty("question_ten")]
        public string QuestionTEN
        {
            get;
            set;
        }

        [JsonProperty("question_tch")]
        public string QuestionTCH
        {
            get;
            set;
        }

        [JsonProperty("question_ttr")]
        public string QuestionTTR
        {
            get;
            set;
        }

        [JsonProperty("answer_ten")]
        public string AnswerTEN
        {
            get;
            set;
        }

        [JsonProperty("answer_tch")]
        public string AnswerTCH
        {
            get;
            set;
        }

        [JsonProperty("answer_ttr")]
        public string AnswerTTR
        {
            get;
            set;
        }
    }

    public class FirstBuyOffer
    {
        [JsonProperty("id")]
        public int Id;

        [JsonProperty("name")]
        public string Name;

        [JsonProperty("coin")]
        public long Coin;

        [JsonProperty("oprice")]
        public float OrigPrice;

        [JsonProperty("price")]
        public float Price;

        /// <summary>
        /// Constructor parameters are price then oprice, the reverse of the field order; OrigPrice
        /// comes from the fifth argument.
        /// </summary>
        public FirstBuyOffer(int id, string name, long coin, float price, float oprice, Coupon couponData)
        {
            Id = id;
            Name = name;
            Coin = coin;
            Price = price;
            OrigPrice = oprice;
            CouponData = couponData;
        }

        [JsonProperty("coupon")]
        public Coupon CouponData
        {
            get;
            set;
        }

        public override string ToString()
        {
            // OrigPrice is not printed, and the coupon prints through Coupon's default ToString,
            // which is the type name.
            return string.Format("id: {0}, name: {1}, coin: {2}, price: {3}, coupon: {4}", Id, Name, Coin, Price, CouponData);
        }
    }

    /// <summary>
    /// 들어가 있는 방 정보
    /// </summary>
    public class GameRoomInfo
    {
        public string SlotUuid;
        public string RoomId;
        public int LobbyRoomType;
        public GameRoomInfo(string slot_uuid, string room_id, int lobby_room_type)
        {
            SlotUuid = slot_uuid;
            RoomId = room_id;
            LobbyRoomType = lobby_room_type;
        }
    }

    public class InAppPurchaseInfo
    {
        public enum ProductType
        {
            Consumable = 0,
            NonConsumable,
            Subscription
        }

        public enum ItemType
        {
            /// <summary>
            /// BUY starts at 1 and BANKRUPT to SEASON follow as 2 to 5; 6 is skipped, ORB is 7 and
            /// PIGGYBANK 8.
            /// </summary>
            BUY = 1,
            BANKRUPT,
            FIRST,
            COUPON_BUY,
            SEASON,
            ORB = 7,
            PIGGYBANK,

            UNKNOWN = -1
        }

        public int cosumable;
        public string gp_name = string.Empty;
        /// <summary>
        /// Defaults to BUY (1) when no type is assigned; gp_name defaults to empty, not null.
        /// </summary>
        public int type = (int)ItemType.BUY;
    }
}
