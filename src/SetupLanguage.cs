/*
 * Translates the installer's Korean window text into English, Simplified Chinese or Japanese while
 * the program runs. Initial reads the --language switch once, when the class is first used, and
 * stores the choice in Current. T looks a Korean string up in Additional first and in Words
 * second, then picks the column that matches Current. Apply walks a control tree depth-first,
 * passes each control's text through T, and records in Original the Korean source beside the text
 * it wrote. Because of that record, a later Apply after Current has changed translates from the
 * Korean source, not from the previous translation. Strings found in neither table pass through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Holds all state in static fields, so every form shares one language choice and one record of
/// original texts. The members are internal, so any code in the assembly can call T for strings
/// built at run time and Apply for whole forms.
/// </summary>
internal static class SetupLanguage
{
    /// <summary>
    /// Set from the command line during type initialization. Initial reads none of the tables, so
    /// it does not matter that Current is declared before Words and Additional. Current is
    /// writable, so other code can change it and then call Apply again to switch the visible
    /// language. T treats "ko" as "no translation", "en" as column 0 and "zh-CN" as column 1. Every
    /// other value, not only "ja", selects column 2.
    /// </summary>
    internal static string Current = Initial();
    /// <summary>
    /// Keys are the exact Korean strings as they appear on screen. Each value array is always
    /// ordered English, Simplified Chinese, Japanese, because T picks entries by index 0, 1 or 2.
    /// Lookups use the default ordinal comparer, so spacing, punctuation such as "…" or "·", and
    /// line breaks must match character for character. A key repeated inside this initializer makes
    /// the collection initializer throw ArgumentException during type initialization. The class
    /// would then be unusable, surfacing as TypeInitializationException on first access.
    /// </summary>
    private static readonly Dictionary<string, string[]> Words = new Dictionary<string, string[]> {
        { "홈", new[]{"Home","首页","ホーム"} },
        { "게임", new[]{"Games","游戏","ゲーム"} },
        { "소식", new[]{"News","新闻","ニュース"} },
        { "커뮤니티", new[]{"Community","社区","コミュニティ"} },
        { "회사 소개", new[]{"About us","关于我们","会社概要"} },
        { "로그인", new[]{"Sign in","登录","ログイン"} },
        { "로그아웃", new[]{"Sign out","退出登录","ログアウト"} },
        { "회원가입", new[]{"Create account","注册","アカウント作成"} },
        { "사용자 이름", new[]{"Username","用户名","ユーザー名"} },
        { "비밀번호", new[]{"Password","密码","パスワード"} },
        { "비밀번호 확인", new[]{"Confirm password","确认密码","パスワードの確認"} },
        { "닉네임", new[]{"Display name","昵称","表示名"} },
        { "이메일", new[]{"Email","电子邮箱","メールアドレス"} },
        { "나이", new[]{"Age","年龄","年齢"} },
        { "설정", new[]{"Settings","设置","設定"} },
        { "친구", new[]{"Friends","好友","フレンド"} },
        { "라이브러리", new[]{"Library","游戏库","ライブラリ"} },
        { "플레이", new[]{"Play","开始游戏","プレイ"} },
        { "설치", new[]{"Install","安装","インストール"} },
        { "업데이트", new[]{"Update","更新","アップデート"} },
        { "설치 중", new[]{"Installing","正在安装","インストール中"} },
        { "다운로드", new[]{"Download","下载","ダウンロード"} },
        { "취소", new[]{"Cancel","取消","キャンセル"} },
        { "닫기", new[]{"Close","关闭","閉じる"} },
        { "저장", new[]{"Save","保存","保存"} },
        { "계속", new[]{"Continue","继续","続ける"} },
        { "확인", new[]{"Confirm","确认","確認"} },
        { "검색", new[]{"Search","搜索","検索"} },
        { "검색어", new[]{"Search query","搜索词","検索キーワード"} },
        { "지우기", new[]{"Clear","清除","クリア"} },
        { "검색어를 입력하세요.", new[]{"Enter a search term.","请输入搜索词。","検索キーワードを入力してください。"} },
        { "검색 결과가 없습니다.", new[]{"No results found.","未找到搜索结果。","検索結果がありません。"} },
        { "무엇을 찾고 있나요?", new[]{"What are you looking for?","您想查找什么？","何をお探しですか？"} },
        { "게임 · 소식 · 지원 문서 검색", new[]{"Search games, news and support","搜索游戏、新闻和帮助文档","ゲーム・ニュース・サポートを検索"} },
        { "게임 이름, 설치, 계정…", new[]{"Game name, installation, account…","游戏名称、安装、账号…","ゲーム名・インストール・アカウント…"} },
        { "본문 바로가기", new[]{"Skip to content","跳至正文","本文へ移動"} },
        { "주 메뉴", new[]{"Main navigation","主导航","メインメニュー"} },
        { "메뉴 열기", new[]{"Open menu","打开菜单","メニューを開く"} },
        { "메뉴", new[]{"Menu","菜单","メニュー"} },
        { "언어", new[]{"Language","语言","言語"} },
        { "언어 선택", new[]{"Choose language","选择语言","言語を選択"} },
        { "언어 창 닫기", new[]{"Close language selection","关闭语言选择","言語選択を閉じる"} },
        { "런처 다운로드", new[]{"Download launcher","下载启动器","ランチャーをダウンロード"} },
        { "Windows 런처 다운로드", new[]{"Download Windows launcher","下载 Windows 启动器","Windows ランチャーをダウンロード"} },
        { "지금 시작하기", new[]{"Get started","立即开始","今すぐ始める"} },
        { "우리의 게임 보기", new[]{"Explore our games","查看我们的游戏","ゲームを見る"} },
        { "대표 게임", new[]{"Featured games","精选游戏","注目のゲーム"} },
        { "전체 보기", new[]{"View all","查看全部","すべて見る"} },
        { "게임 알아보기", new[]{"Explore game","了解游戏","ゲームの詳細"} },
        { "지원센터", new[]{"Support","支持中心","サポート"} },
        { "고객 지원", new[]{"Support","客户支持","サポート"} },
        { "설치 안내", new[]{"Installation guide","安装指南","インストールガイド"} },
        { "배포 내역", new[]{"Release notes","更新记录","更新履歴"} },
        { "문의", new[]{"Contact","联系我们","お問い合わせ"} },
        { "문의하기", new[]{"Contact us","联系我们","お問い合わせ"} },
        { "개인정보 처리방침", new[]{"Privacy policy","隐私政策","プライバシーポリシー"} },
        { "이용약관", new[]{"Terms of service","服务条款","利用規約"} },
        { "공지사항", new[]{"Announcements","公告","お知らせ"} },
        { "최신 소식", new[]{"Latest news","最新消息","最新ニュース"} },
        { "커뮤니티 하이라이트", new[]{"Community highlights","社区精选","コミュニティのハイライト"} },
        { "개발 빌드", new[]{"Development build","开发版本","開発ビルド"} },
        { "로컬 미리보기", new[]{"Local preview","本地预览","ローカルプレビュー"} },
        { "준비 중", new[]{"Coming soon","即将推出","準備中"} },
        { "이 PC에서 로그인 기억하기", new[]{"Remember me on this PC","在此电脑上记住登录","この PC でログイン状態を保持"} },
        { "다른 계정으로 하기", new[]{"Use another account","使用其他账号","別のアカウントを使う"} },
        { "이 계정으로 하기", new[]{"Continue with this account","使用此账号继续","このアカウントで続ける"} },
        { "GARROTIX 계정 만들기", new[]{"Create a GARROTIX account","创建 GARROTIX 账号","GARROTIX アカウントを作成"} },
        { "서버 설정", new[]{"Server settings","服务器设置","サーバー設定"} },
        { "공용 계정 서버", new[]{"Online account server","在线账号服务器","オンラインアカウントサーバー"} },
        { "이 PC의 안전한 계정 연결", new[]{"Secure account connection on this PC","此电脑上的安全账号连接","この PC の安全なアカウント接続"} },
        { "영문·숫자 3~32자", new[]{"3–32 Latin letters or numbers","3–32 个英文字母或数字","英数字 3～32 文字"} },
        { "10자 이상", new[]{"At least 10 characters","至少 10 个字符","10 文字以上"} },
        { "비밀번호를 다시 입력하세요", new[]{"Enter the password again","请再次输入密码","パスワードを再入力"} },
        { "돌아온 당신의 전장.", new[]{"Welcome back to your arena.","欢迎回到你的战场。","あなたの戦場へ、おかえりなさい。"} },
        { "다음 플레이의 시작.", new[]{"Your next game starts here.","下一场游戏，从这里开始。","次のプレイは、ここから。"} },
        { "기존 계정 그대로, 새로운 플레이의 시작.", new[]{"Your account. A new way to play.","保留原有账号，开启全新游戏体验。","いつものアカウントで、新しいプレイへ。"} },
        { "또는 다른 계정으로 계속", new[]{"Or continue with another account","或使用其他账号继续","または別のアカウントで続ける"} },
        { "Google 로그인", new[]{"Sign in with Google","通过 Google 登录","Google でログイン"} },
        { "네이버 로그인", new[]{"Sign in with Naver","通过 Naver 登录","Naver でログイン"} },
        { "카카오 로그인", new[]{"Sign in with Kakao","通过 Kakao 登录","Kakao でログイン"} },
        { "브라우저에서 계속", new[]{"Continue in browser","在浏览器中继续","ブラウザーで続ける"} },
        { "인증 완료 확인", new[]{"Check authentication","确认认证结果","認証完了を確認"} },
        { "새 로그인 시작", new[]{"Start a new sign-in","重新开始登录","ログインをやり直す"} },
        { "가입 완료", new[]{"Complete registration","完成注册","登録を完了"} },
        { "내 친구 ID", new[]{"My friend ID","我的好友 ID","自分のフレンド ID"} },
        { "친구 신청", new[]{"Send friend request","发送好友请求","フレンド申請"} },
        { "새로 고침", new[]{"Refresh","刷新","更新"} },
        { "수락", new[]{"Accept","接受","承認"} },
        { "거절", new[]{"Decline","拒绝","拒否"} },
        { "친구 삭제", new[]{"Remove friend","删除好友","フレンドを削除"} },
        { "신청 취소", new[]{"Cancel request","取消请求","申請を取り消す"} },
        { "받은 친구 신청", new[]{"Incoming requests","收到的好友请求","届いたフレンド申請"} },
        { "보낸 친구 신청", new[]{"Sent requests","已发送的好友请求","送信済みのフレンド申請"} },
        { "오프라인", new[]{"Offline","离线","オフライン"} },
        { "게임을 종료한 뒤 업데이트하세요.", new[]{"Close your games before updating.","请先退出游戏，再更新启动器。","ゲームを終了してから更新してください。"} },
        { "업데이트를 다시 확인하세요.", new[]{"Check for updates again.","请重新检查更新。","更新を再確認してください。"} },
        { "설치 파일 다운로드 실패", new[]{"Installer download failed","安装程序下载失败","インストーラーのダウンロードに失敗しました"} },
        { "설치 파일 검증 실패", new[]{"Installer verification failed","安装程序验证失败","インストーラーの検証に失敗しました"} },
        { "새 런처 업데이트가 있습니다.", new[]{"A launcher update is available.","有新的启动器更新。","ランチャーの更新があります。"} },
        { "업데이트 설치", new[]{"Install update","安装更新","更新をインストール"} },
        { "나중에", new[]{"Later","稍后","後で"} },
        { "업데이트 확인", new[]{"Check for updates","检查更新","更新を確認"} },
        { "최신 버전입니다.", new[]{"You are up to date.","已是最新版本。","最新バージョンです。"} },
        { "업데이트 확인 실패 · 다시 시도하세요.", new[]{"Update check failed. Try again.","检查更新失败，请重试。","更新を確認できませんでした。再試行してください。"} },
        { "다운로드 중…", new[]{"Downloading…","正在下载…","ダウンロード中…"} },
        { "기존 계정과 설치 게임을 유지합니다. 게임을 종료한 뒤 설치하세요.", new[]{"Your accounts and installed games are preserved. Close games before installing.","将保留现有账号和已安装的游戏。请先退出游戏再安装。","既存のアカウントとインストール済みゲームは保持されます。ゲームを終了してからインストールしてください。"} },
        { "GARROTIX 런처 계정", new[]{"GARROTIX launcher account","GARROTIX 启动器账号","GARROTIX ランチャーアカウント"} },
        { "런처의 인터넷 계정으로 로그인하세요. 계정 생성과 소셜 계정 최초 연결은 런처에서 진행합니다.", new[]{"Sign in with your online launcher account. Create accounts and first link social accounts in the launcher.","请使用启动器在线账号登录。账号注册和首次关联社交账号请在启动器中完成。","ランチャーのオンラインアカウントでログインしてください。アカウント作成とソーシャルアカウントの初回連携はランチャーで行います。"} },
        { "웹 로그인은 게임 진행 전체를 동기화하지 않습니다.", new[]{"Website sign-in does not sync all game progress.","网页登录不会同步全部游戏进度。","ウェブへのログインでは、ゲームの進行状況全体は同期されません。"} },
        { "로그인 상태 확인 중…", new[]{"Checking sign-in…","正在检查登录状态…","ログイン状態を確認中…"} },
        { "아이디 또는 비밀번호를 확인하세요.", new[]{"Check your username and password.","请检查用户名和密码。","ユーザー名とパスワードを確認してください。"} },
        { "잠시 후 다시 시도하세요.", new[]{"Please try again later.","请稍后重试。","しばらくしてから再試行してください。"} },
        { "런처에서 이 계정을 먼저 연결하세요.", new[]{"Link this account in the launcher first.","请先在启动器中关联此账号。","先にランチャーでこのアカウントを連携してください。"} },
        { "로그인 요청이 만료됐습니다. 다시 시작하세요.", new[]{"Your sign-in request expired. Start again.","登录请求已过期，请重新开始。","ログイン要求の有効期限が切れました。やり直してください。"} },
        { "브라우저에서 인증한 뒤 인증 완료 확인을 눌러주세요.", new[]{"Authenticate in the browser, then check authentication.","请在浏览器中完成认证，然后确认认证结果。","ブラウザーで認証後、認証完了を確認してください。"} },
        { "소셜 계정으로 로그인하는 데 동의합니다.", new[]{"I agree to sign in using my social account.","我同意使用社交账号登录。","ソーシャルアカウントでのログインに同意します。"} },
        { "주요 메뉴와 계정·설치 화면을 번역합니다. 상세 문서의 원문은 한국어입니다.", new[]{"Menus, account and installation controls are translated. Detailed articles remain in Korean.","主要菜单、账号和安装界面已翻译。详细文档原文为韩语。","主要メニューとアカウント・インストール画面を翻訳しています。詳細文書の原文は韓国語です。"} }
       ,{ "런처 설치", new[]{"Launcher installation","启动器安装","ランチャーのインストール"} },
        { "Windows 계정 전용으로 GARROTIX를 설치합니다", new[]{"Install GARROTIX for this Windows account","为此 Windows 账号安装 GARROTIX","この Windows アカウントに GARROTIX をインストール"} },
        { "런처를 다운로드하고 안전하게 확인한 후 이 계정의 앱 폴더에 설치합니다. 관리자 권한은 필요하지 않습니다.", new[]{"Download and verify the launcher, then install it in your user app folder. No administrator rights are required.","下载并验证启动器后，将其安装到当前用户的应用文件夹。无需管理员权限。","ランチャーをダウンロード・検証し、このユーザーのアプリフォルダーにインストールします。管理者権限は不要です。"} },
        { "바탕 화면에 바로 가기 만들기", new[]{"Create a desktop shortcut","创建桌面快捷方式","デスクトップにショートカットを作成"} },
        { "설치 완료", new[]{"Installation complete","安装完成","インストール完了"} },
        { "GARROTIX 실행", new[]{"Open GARROTIX","启动 GARROTIX","GARROTIX を起動"} },
        { "다시 시도", new[]{"Try again","重试","再試行"} },
        { "설치 실패", new[]{"Installation failed","安装失败","インストールに失敗しました"} },
        { "설치 취소", new[]{"Installation cancelled","安装已取消","インストールをキャンセルしました"} },
        { "설치를 취소하는 중…", new[]{"Cancelling installation…","正在取消安装…","インストールをキャンセル中…"} },
        { "진행 중인 작업을 멈추고 설치되지 않은 임시 파일을 정리하고 있습니다.", new[]{"Stopping the current operation and cleaning up temporary files.","正在停止当前操作并清理临时文件。","現在の処理を停止し、一時ファイルを削除しています。"} },
        { "이용약관 보기 (브라우저)", new[]{"Terms of service (browser)","查看服务条款（浏览器）","利用規約を表示（ブラウザー）"} },
        { "개인정보 처리방침 보기 (브라우저)", new[]{"Privacy policy (browser)","查看隐私政策（浏览器）","プライバシーポリシーを表示（ブラウザー）"} },
        { "제거 방법 · 설치 지원 보기 (브라우저)", new[]{"Uninstall guide and support (browser)","卸载指南与安装支持（浏览器）","アンインストール方法・サポート（ブラウザー）"} }
    };
    /// <summary>
    /// Maps each control instance to a pair: Item1 is the source text that was looked up, Item2 is
    /// the text Apply last assigned. An entry is added or overwritten on every Apply visit and is
    /// never removed here. So a control that has been visited once keeps its entry for the life of
    /// the process.
    /// </summary>
    private static readonly Dictionary<Control, Tuple<string, string>> Original = new Dictionary<Control, Tuple<string, string>>();
    /// <summary>
    /// Searched before Words in T, so if the same key were present in both tables, the translation
    /// here would win. Keys containing runs of spaces or embedded "\n", such as "방어 시작   →" or the
    /// multi-line entries, only match when the control text contains exactly those characters. The
    /// same duplicate-key rule as Words applies: a repeated key here fails type initialization.
    /// </summary>
    private static readonly Dictionary<string, string[]> Additional = new Dictionary<string, string[]> {
        { "GARROTIX 설치", new[]{"GARROTIX Setup","GARROTIX 安装程序","GARROTIX セットアップ"} },
        { "GARROTIX 열기", new[]{"Open GARROTIX","打开 GARROTIX","GARROTIX を開く"} },
        { "바탕화면 바로가기 만들기", new[]{"Create a desktop shortcut","创建桌面快捷方式","デスクトップにショートカットを作成"} },
        { "설치 전 정책과 제거 방법을 확인할 수 있습니다.", new[]{"Review the policies and uninstall instructions before installing.","安装前可查看政策和卸载说明。","インストール前にポリシーと削除方法を確認できます。"} },
        { "설치 정보를 확인하는 중…", new[]{"Checking installation details…","正在检查安装信息…","インストール情報を確認中…"} },
        { "GARROTIX 서버에 안전하게 연결하고 있습니다.", new[]{"Connecting securely to the GARROTIX server.","正在安全连接 GARROTIX 服务器。","GARROTIX サーバーに安全に接続しています。"} },
        { "런처를 다운로드하는 중…", new[]{"Downloading the launcher…","正在下载启动器…","ランチャーをダウンロード中…"} },
        { "다운로드 파일 확인 완료", new[]{"Download verified","下载文件验证完成","ダウンロードファイルの検証完了"} },
        { "설치 전에 런처 파일을 확인하고 있습니다.", new[]{"Checking launcher files before installation.","正在安装前检查启动器文件。","インストール前にランチャーファイルを確認しています。"} },
        { "GARROTIX를 설치하는 중…", new[]{"Installing GARROTIX…","正在安装 GARROTIX…","GARROTIX をインストール中…"} },
        { "확인된 런처 파일의 압축을 풀고 있습니다.", new[]{"Extracting the verified launcher files.","正在解压已验证的启动器文件。","検証済みのランチャーファイルを展開しています。"} },
        { "설치를 마무리하는 중…", new[]{"Finishing installation…","正在完成安装…","インストールの最終処理中…"} },
        { "확인된 런처를 저장하고 바로가기를 만들고 있습니다.", new[]{"Saving the verified launcher and creating shortcuts.","正在保存已验证的启动器并创建快捷方式。","検証済みランチャーの保存とショートカットの作成を行っています。"} },
        { "런처를 사용할 준비가 되었습니다. 아래 GARROTIX 열기를 눌러 실행해 주세요.", new[]{"Your launcher is ready. Select Open GARROTIX below to launch it.","启动器已就绪。请点击下方“打开 GARROTIX”启动。","ランチャーの準備ができました。下の「GARROTIX を開く」を選択してください。"} },
        { "설치 취소됨", new[]{"Installation cancelled","安装已取消","インストールをキャンセルしました"} },
        { "미완료 임시 파일을 정리했습니다. 설치를 눌러 다시 시작할 수 있습니다.", new[]{"Incomplete temporary files have been removed. Select Install to try again.","未完成的临时文件已清理。点击“安装”可重试。","未完了の一時ファイルを削除しました。「インストール」で再試行できます。"} },
        { "설치를 완료하지 못했습니다", new[]{"Installation could not be completed","无法完成安装","インストールを完了できませんでした"} },
        { "설치는 완료했지만 바로가기를 만들지 못했습니다. GARROTIX 열기를 눌러 런처를 실행해 주세요.", new[]{"Installed, but shortcuts could not be created. Select Open GARROTIX to launch.","安装完成，但无法创建快捷方式。请选择“打开 GARROTIX”。","インストールは完了しましたが、ショートカットを作成できませんでした。「GARROTIX を開く」を選択してください。"} },
        { "다운로드 서버에 연결할 수 없습니다. 인터넷 연결을 확인한 후 다시 시도해 주세요.", new[]{"Cannot connect to the download server. Check your connection and try again.","无法连接下载服务器。请检查网络后重试。","ダウンロードサーバーに接続できません。接続を確認して再試行してください。"} },
        { "다운로드 시간이 초과되었습니다. 인터넷 연결을 확인한 후 다시 시도해 주세요.", new[]{"The download timed out. Check your connection and try again.","下载超时。请检查网络后重试。","ダウンロードがタイムアウトしました。接続を確認して再試行してください。"} },
        { "다운로드가 응답하지 않습니다. 인터넷 연결을 확인한 후 다시 시도해 주세요.", new[]{"The download is not responding. Check your connection and try again.","下载无响应。请检查网络后重试。","ダウンロードが応答しません。接続を確認して再試行してください。"} },
        { "다운로드가 완료되기 전에 연결이 끊어졌습니다. 다시 시도해 주세요.", new[]{"The connection closed before the download finished. Try again.","下载完成前连接已断开。请重试。","ダウンロード完了前に接続が切れました。再試行してください。"} },
        { "런처 파일의 SHA-256 확인에 실패했습니다. 설치를 중단했습니다. 다시 다운로드해 주세요.", new[]{"The launcher failed SHA-256 verification. Installation stopped. Download it again.","启动器 SHA-256 验证失败，安装已停止。请重新下载。","ランチャーの SHA-256 検証に失敗したためインストールを停止しました。再ダウンロードしてください。"} },
        { "설치 폴더에 저장할 수 없습니다. Windows 계정 권한과 보안 프로그램 설정을 확인해 주세요.", new[]{"Cannot write to the installation folder. Check Windows account permissions and security software settings.","无法写入安装文件夹。请检查 Windows 账号权限和安全软件设置。","インストール先に保存できません。Windows アカウントの権限とセキュリティソフトの設定を確認してください。"} },
        { "인터넷 연결과 저장 공간을 확인한 후 다시 시도해 주세요. 문제가 계속되면 최신 설치 파일을 다시 받아 주세요.", new[]{"Check your connection and free disk space, then try again. If the problem persists, download the latest installer.","请检查网络和可用磁盘空间后重试。若问题持续，请下载最新版安装程序。","接続と空き容量を確認して再試行してください。解決しない場合は最新のインストーラーをダウンロードしてください。"} },
        { "서버의 런처 정보가 이 설치 파일과 일치하지 않습니다. GARROTIX에서 최신 설치 파일을 다시 받아 주세요.", new[]{"The server release does not match this installer. Download the latest installer from GARROTIX.","服务器版本与此安装程序不匹配。请从 GARROTIX 下载最新版安装程序。","サーバーのリリース情報がこのインストーラーと一致しません。GARROTIX から最新版をダウンロードしてください。"} },
        { "GARROTIX 설치는 64비트 Windows 10 1903 이상 및 Windows 11을 지원합니다.", new[]{"GARROTIX requires 64-bit Windows 10 version 1903 or later, or Windows 11.","GARROTIX 需要 64 位 Windows 10 1903 或更高版本，或 Windows 11。","GARROTIX は 64 ビット版 Windows 10 1903 以降、または Windows 11 に対応しています。"} },
        { "이 Windows 계정에서 GARROTIX 설치가 이미 실행 중입니다.", new[]{"GARROTIX Setup is already running for this Windows account.","此 Windows 账号已在运行 GARROTIX 安装程序。","この Windows アカウントでは GARROTIX セットアップが既に実行中です。"} },
        { "GARROTIX를 열 수 없습니다. 설치 폴더의 런처가 실행 가능한지 확인해 주세요.", new[]{"Cannot open GARROTIX. Check that the launcher in the installation folder can run.","无法打开 GARROTIX。请检查安装文件夹中的启动器是否可运行。","GARROTIX を開けません。インストール先のランチャーが実行可能か確認してください。"} },
        { "멜코라게임즈 공식 홈페이지", new[]{"Official GARROTIX GAMES website","GARROTIX GAMES 官方网站","GARROTIX GAMES 公式サイト"} },
        { "서로 다른 장르, 새로운 플레이. 게임 소식과 공식 Windows 런처를 만나보세요.", new[]{"Different genres. New ways to play. Explore game news and our official Windows launcher.","不同类型，全新玩法。查看游戏资讯，获取官方 Windows 启动器。","多彩なジャンル、新たな遊び方。ゲームの最新情報と公式 Windows ランチャーをご覧ください。"} },
        { "GARROTIX GAMES 공식 엠블럼", new[]{"Official GARROTIX GAMES emblem","GARROTIX GAMES 官方徽标","GARROTIX GAMES 公式エンブレム"} },
        { "새로운 이야기를 만드는 게임 스튜디오.", new[]{"A game studio creating new stories.","创造全新故事的游戏工作室。","新しい物語をつくるゲームスタジオ。"} },
        { "게임의 즐거움, 앱의 편리함을 이어갑니다.", new[]{"Bringing together the joy of games and the convenience of apps.","延续游戏的乐趣与应用的便利。","ゲームの楽しさとアプリの便利さをつないでいきます。"} },
        { "스튜디오", new[]{"Studio","工作室","スタジオ"} },
        { "GARROTIX GAMES 소개", new[]{"About GARROTIX GAMES","关于 GARROTIX GAMES","GARROTIX GAMES について"} },
        { "이용 안내", new[]{"Service information","使用指南","ご利用案内"} },
        { "Windows 설치 안내", new[]{"Windows installation guide","Windows 安装指南","Windows インストールガイド"} },
        { "맨 위로 ↑", new[]{"Back to top ↑","返回顶部 ↑","ページ上部へ ↑"} },
        { "GARROTIX GAMES 홈", new[]{"GARROTIX GAMES home","GARROTIX GAMES 首页","GARROTIX GAMES ホーム"} },
        { "게임 링크", new[]{"Game links","游戏链接","ゲームリンク"} },
        { "회사 및 정책", new[]{"Company and policies","公司与政策","会社情報とポリシー"} },
        { "모바일 메뉴", new[]{"Mobile menu","移动端菜单","モバイルメニュー"} },
        { "메뉴 닫기", new[]{"Close menu","关闭菜单","メニューを閉じる"} },
        { "검색 닫기", new[]{"Close search","关闭搜索","検索を閉じる"} },
        { "공식 커뮤니티 채널 준비 중", new[]{"Official community channels are coming soon","官方社区频道筹备中","公式コミュニティチャンネルを準備中"} },
        { "좋은 이야기는", new[]{"Great stories","精彩的故事","素晴らしい物語は"} },
        { "함께 만들어지니까.", new[]{"are made together.","由我们共同创造。","一緒につくるものだから。"} },
        { "게임 피드백과 궁금한 점을 들려주세요.", new[]{"Share your game feedback and questions.","欢迎分享游戏反馈或提出问题。","ゲームへのご意見やご質問をお寄せください。"} },
        { "피드백 보내기 ↗", new[]{"Send feedback ↗","发送反馈 ↗","フィードバックを送る ↗"} },
        { "AI 콘셉트 아트", new[]{"AI concept art","AI 概念图","AI コンセプトアート"} },
        { "AI 콘셉트 아트 · 실제 플레이 화면과 다를 수 있음", new[]{"AI concept art · May differ from actual gameplay","AI 概念图 · 可能与实际游戏画面不同","AI コンセプトアート・実際のプレイ画面とは異なる場合があります"} },
        { "언어 설정이 저장되었습니다.", new[]{"Language preference saved.","语言设置已保存。","言語設定を保存しました。"} },
        { "방어 시작   →", new[]{"START DEFENSE   →","开始防御   →","防衛開始   →"} },
        { "계속하기   →", new[]{"RESUME   →","继续游戏   →","続ける   →"} },
        { "게임 종료", new[]{"Quit game","退出游戏","ゲーム終了"} },
        { "코어를 지켜라", new[]{"DEFEND THE CORE","守护核心","コアを守れ"} },
        { "최후의 방어선. 함께 지키는 마지막 밤.", new[]{"The last line of defense. Hold out through the night.","最后的防线。坚守至黎明。","最後の防衛線。夜明けまで守り抜け。"} },
        { "GARROTIX  /  런처 연결 필요", new[]{"GARROTIX  /  Launcher connection required","GARROTIX  /  需要连接启动器","GARROTIX  /  ランチャー接続が必要"} },
        { "GARROTIX 계정 · 닉네임", new[]{"GARROTIX account · Display name","GARROTIX 账号 · 昵称","GARROTIX アカウント・表示名"} },
        { "GARROTIX 공통 친구", new[]{"GARROTIX friends","GARROTIX 好友","GARROTIX 共通フレンド"} },
        { "GARROTIX 계정", new[]{"GARROTIX account","GARROTIX 账号","GARROTIX アカウント"} },
        { "런처 로그인으로 자동 연결", new[]{"Connect automatically through launcher sign-in","通过启动器登录自动连接","ランチャーへのログインで自動接続"} },
        { "GARROTIX 게임에서 사용할 닉네임", new[]{"Display name for GARROTIX games","GARROTIX 游戏中使用的昵称","GARROTIX ゲームで使用する表示名"} },
        { "닉네임 저장", new[]{"Save display name","保存昵称","表示名を保存"} },
        { "← 돌아가기", new[]{"← Back","← 返回","← 戻る"} },
        { "← 메인 메뉴", new[]{"← Main menu","← 主菜单","← メインメニュー"} },
        { "난이도 선택", new[]{"Select difficulty","选择难度","難易度を選択"} },
        { "쉬움", new[]{"Easy","简单","イージー"} },
        { "보통", new[]{"Normal","普通","ノーマル"} },
        { "어려움", new[]{"Hard","困难","ハード"} },
        { "악몽", new[]{"Nightmare","噩梦","ナイトメア"} },
        { "극악", new[]{"Extreme","极难","エクストリーム"} },
        { "메뉴 콘셉트 아트 · 실제 플레이와 다름", new[]{"Menu concept art · Not actual gameplay","菜单概念图 · 非实际游戏画面","メニュー用コンセプトアート・実際のプレイ画面ではありません"} },
        { "전장을 나에게 맞게", new[]{"Make the battlefield your own","打造适合自己的战场","自分に合った戦場へ"} },
        { "음량과 조준 감도를 조절하세요.", new[]{"Adjust volume and aim sensitivity.","调整音量和瞄准灵敏度。","音量と照準感度を調整してください。"} },
        { "SETTINGS  /  설정", new[]{"SETTINGS","设置","設定"} },
        { "메인메뉴로 돌아갈까요?", new[]{"Return to the main menu?","返回主菜单？","メインメニューに戻りますか？"} },
        { "← 뒤로", new[]{"← Back","← 返回","← 戻る"} },
        { "← 설정", new[]{"← Settings","← 设置","← 設定"} },
        { "← 이전", new[]{"← Previous","← 上一页","← 前へ"} },
        { "다음 →", new[]{"Next →","下一页 →","次へ →"} },
        { "돌아가기", new[]{"Back","返回","戻る"} },
        { "계속 플레이", new[]{"Keep playing","继续游戏","プレイを続ける"} },
        { "함께 플레이하는 친구", new[]{"Friends to play with","一起游玩的好友","一緒に遊ぶフレンド"} },
        { "받은 신청", new[]{"Incoming requests","收到的请求","受信した申請"} },
        { "보낸 신청", new[]{"Sent requests","发送的请求","送信した申請"} },
        { "연결 확인 중", new[]{"Checking connection","正在检查连接","接続を確認中"} },
        { "런처 접속 중", new[]{"Online in launcher","启动器在线","ランチャーでオンライン"} },
        { "친구 ID로 첫 친구를 신청해 보세요.", new[]{"Send your first friend request using a friend ID.","通过好友 ID 发送第一个好友请求。","フレンド ID で最初のフレンド申請を送ってみましょう。"} },
        { "50종 건설물 · 무한 웨이브\n건설하고, 조준하고, 살아남으세요.", new[]{"50 structures · Endless waves\nBuild, aim, survive.","50 种建筑 · 无尽波次\n建造、瞄准、生存。","50 種の建築物・無限のウェーブ\n建てて、狙って、生き残れ。"} },
        { "E 유지: 건설   ·   마우스: 시점 / 조준   ·   ESC: 메인 메뉴 복귀", new[]{"Hold E: build   ·   Mouse: look / aim   ·   ESC: return to menu","按住 E：建造   ·   鼠标：视角 / 瞄准   ·   ESC：返回主菜单","E 長押し：建築   ·   マウス：視点 / 照準   ·   ESC：メニューへ"} },
        { "웹사이트 또는 런처에서 가입한 뒤 런처로 실행하세요.\n런처 → GRID & GUN → 플레이", new[]{"Register on the website or launcher, then launch here.\nLauncher → GRID & GUN → Play","在网站或启动器注册后，通过启动器运行。\n启动器 → GRID & GUN → 开始游戏","サイトまたはランチャーで登録し、ランチャーから起動してください。\nランチャー → GRID & GUN → プレイ"} },
        { "런처 실행 시 계정이 자동 연결됩니다.\n진행 상황은 이 PC에 저장됩니다.", new[]{"Your account connects through the launcher.\nProgress is saved on this PC.","通过启动器自动连接账号。\n进度保存在此电脑上。","ランチャー経由でアカウントが自動接続されます。\n進行状況はこの PC に保存されます。"} },
        { "한 계정으로,\n다음 전장까지.", new[]{"One account.\nYour next battlefield.","一个账号。\n踏上下一片战场。","ひとつのアカウントで、\n次の戦場へ。"} },
        { "웨이브 1부터 끝없는 방어가 시작됩니다.\n뒤로 갈수록 적이 강해집니다.", new[]{"Endless defense begins at wave 1.\nEnemies grow stronger as you progress.","无尽防御从第 1 波开始。\n敌人会随进度逐渐变强。","ウェーブ 1 から終わりなき防衛が始まります。\n進むにつれて敵が強くなります。"} },
        { "풍족한 자원 · 느린 좀비 · 충분한 준비 시간", new[]{"Plentiful resources · Slow zombies · More preparation time","资源充足 · 僵尸缓慢 · 准备时间充裕","豊富な資源・遅いゾンビ・十分な準備時間"} },
        { "강해진 좀비 · 특수 좀비 조기 등장", new[]{"Stronger zombies · Special zombies arrive earlier","僵尸更强 · 特殊僵尸提前出现","強化されたゾンビ・特殊ゾンビが早期に出現"} },
        { "대규모 물량 · 짧은 휴식 · 거센 공격", new[]{"Larger hordes · Shorter breaks · Fierce attacks","大规模尸潮 · 休息更短 · 攻击猛烈","大規模な群れ・短い休息・激しい攻撃"} },
        { "극한의 자원 부족 · 우회 침투 · 포탑 무력화", new[]{"Scarce resources · Flanking attacks · Disabled turrets","资源极度匮乏 · 侧翼渗透 · 炮塔失效","極端な資源不足・迂回侵入・タレット無力化"} },
        { "설정은 자동 저장됩니다. E를 누르면 커서가 나타나고 시점 회전이 멈춥니다.", new[]{"Settings save automatically. Hold E to show the cursor and stop camera rotation.","设置自动保存。按住 E 显示光标并停止视角旋转。","設定は自動保存されます。E 長押しでカーソルを表示し、視点回転を止めます。"} },
        { "ADMIN  /  관리자 인증", new[]{"ADMIN  /  Local authorization","管理 / 本地验证","管理 / ローカル認証"} },
        { "ADMIN  /  로컬 플레이 관리", new[]{"ADMIN  /  Local play controls","管理 / 本地游戏控制","管理 / ローカルプレイ設定"} },
        { "관리자 잠금", new[]{"Local admin lock","本地管理员锁定","ローカル管理ロック"} },
        { "관리자 비밀번호를 입력하세요.", new[]{"Enter the local admin password.","请输入本地管理员密码。","ローカル管理パスワードを入力してください。"} },
        { "비밀번호가 올바르지 않습니다.", new[]{"Incorrect password.","密码不正确。","パスワードが正しくありません。"} },
        { "인증", new[]{"Authorize","验证","認証"} },
        { "재화 적용", new[]{"Apply balances","应用余额","所持数を適用"} },
        { "방어선 통제", new[]{"Defense controls","防线控制","防衛線の管理"} },
        { "골드 · 원하는 보유량", new[]{"Gold · Desired balance","金币 · 目标数量","ゴールド・希望所持数"} },
        { "다이아 · 원하는 보유량", new[]{"Diamonds · Desired balance","钻石 · 目标数量","ダイヤ・希望所持数"} },
        { "원하는 최종 보유량을 입력한 뒤 적용하세요.", new[]{"Enter the desired final balances, then apply.","输入所需最终数量后应用。","希望する最終所持数を入力して適用してください。"} },
        { "0~2,147,483,647 사이의 정수를 입력하세요.", new[]{"Enter a whole number from 0 to 2,147,483,647.","请输入 0 到 2,147,483,647 之间的整数。","0～2,147,483,647 の整数を入力してください。"} },
        { "골드와 다이아를 설정하고\n무적 기능을 켜거나 끌 수 있습니다.\n\n현재 플레이에만 적용됩니다.", new[]{"Set gold and diamonds,\nand toggle invincibility.\n\nApplies to the current run only.","设置金币和钻石，\n并切换无敌模式。\n\n仅对当前对局生效。","ゴールドとダイヤを設定し、\n無敵機能を切り替えられます。\n\n今回のプレイのみに適用されます。"} },
        { "런처의 친구 ID로 신청하세요.\n상대가 수락하면 같은 목록을\n런처와 VECTOR BREAK에서 볼 수 있습니다.\n\n파티와 협동 경기는 아직 준비 중입니다.", new[]{"Send requests using launcher friend IDs.\nOnce accepted, the same friends appear\nin the launcher and VECTOR BREAK.\n\nParties and co-op matches are not available yet.","使用启动器好友 ID 发送请求。\n对方接受后，可在启动器和\nVECTOR BREAK 查看相同好友列表。\n\n组队与合作对局尚未开放。","ランチャーのフレンド ID で申請してください。\n承認されると、ランチャーと VECTOR BREAK に\n同じフレンドが表示されます。\n\nパーティーと協力対戦は準備中です。"} },
        { "현재 웨이브와 플레이 진행 상황은 초기화됩니다.", new[]{"Your current wave and run progress will be reset.","当前波次和本局进度将被重置。","現在のウェーブと今回のプレイ進行がリセットされます。"} },
        { "Windows 계정의 앱 폴더를 찾을 수 없습니다. 표준 Windows 계정에서 다시 시도해 주세요.", new[]{"Cannot find the Windows user app folder. Try again with a standard Windows account.","找不到 Windows 用户应用文件夹。请使用标准 Windows 账号重试。","Windows ユーザーのアプリフォルダーが見つかりません。標準の Windows アカウントで再試行してください。"} },
        { "Windows 바로가기 폴더를 찾을 수 없습니다.", new[]{"Cannot find the Windows shortcuts folder.","找不到 Windows 快捷方式文件夹。","Windows のショートカットフォルダーが見つかりません。"} },
        { "다운로드 크기가 확인된 범위를 초과했습니다. 최신 설치 파일로 다시 시도해 주세요.", new[]{"The download exceeds the verified size limit. Try the latest installer.","下载大小超出验证范围。请使用最新版安装程序重试。","ダウンロードが確認済みのサイズ上限を超えています。最新のインストーラーで再試行してください。"} },
        { "다운로드 크기가 확인된 설치 정보와 다릅니다. 다시 시도해 주세요.", new[]{"The download size differs from the verified installation details. Try again.","下载大小与已验证的安装信息不符。请重试。","ダウンロードサイズが確認済みのインストール情報と一致しません。再試行してください。"} },
        { "런처 다운로드 주소가 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"Invalid launcher download URL. Download the latest installer.","启动器下载地址无效。请下载最新版安装程序。","ランチャーのダウンロード URL が無効です。最新のインストーラーをダウンロードしてください。"} },
        { "런처 다운로드 크기 정보가 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"Invalid launcher download size. Download the latest installer.","启动器下载大小信息无效。请下载最新版安装程序。","ランチャーのダウンロードサイズ情報が無効です。最新のインストーラーをダウンロードしてください。"} },
        { "런처 실행 파일 정보가 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"Invalid launcher executable information. Download the latest installer.","启动器可执行文件信息无效。请下载最新版安装程序。","ランチャー実行ファイルの情報が無効です。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일 정보가 일치하지 않습니다. 다시 다운로드해 주세요.", new[]{"Launcher archive details do not match. Download it again.","启动器压缩包信息不匹配。请重新下载。","ランチャーのアーカイブ情報が一致しません。再ダウンロードしてください。"} },
        { "런처 압축 파일에 Windows 예약 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"The archive contains a Windows reserved name. Download the latest installer.","压缩包包含 Windows 保留名称。请下载最新版安装程序。","アーカイブに Windows の予約名が含まれています。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일에 실행 파일이 없습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"The archive is missing the launcher executable. Download the latest installer.","压缩包缺少启动器可执行文件。请下载最新版安装程序。","アーカイブにランチャー実行ファイルがありません。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일에 안전하지 않은 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"The archive contains an unsafe path. Download the latest installer.","压缩包包含不安全的文件路径。请下载最新版安装程序。","アーカイブに安全でないパスがあります。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일에 중복된 파일 경로가 있습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"The archive contains duplicate paths. Download the latest installer.","压缩包包含重复路径。请下载最新版安装程序。","アーカイブに重複したパスがあります。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일에 허용되지 않은 파일 이름이 있습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"The archive contains a disallowed filename. Download the latest installer.","压缩包包含不允许的文件名。请下载最新版安装程序。","アーカイブに許可されていないファイル名があります。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일에 허용되지 않은 파일이 있습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"The archive contains a disallowed file. Download the latest installer.","压缩包包含不允许的文件。请下载最新版安装程序。","アーカイブに許可されていないファイルがあります。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일의 파일 수가 올바르지 않습니다. 다시 다운로드해 주세요.", new[]{"The archive file count is invalid. Download it again.","压缩包中的文件数量无效。请重新下载。","アーカイブ内のファイル数が無効です。再ダウンロードしてください。"} },
        { "런처 압축 파일의 파일 이름이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"An archive filename is invalid. Download the latest installer.","压缩包中的文件名无效。请下载最新版安装程序。","アーカイブのファイル名が無効です。最新のインストーラーをダウンロードしてください。"} },
        { "런처 압축 파일의 파일과 폴더 경로가 충돌합니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"File and folder paths conflict in the archive. Download the latest installer.","压缩包中的文件与文件夹路径冲突。请下载最新版安装程序。","アーカイブのファイルとフォルダーのパスが競合しています。最新のインストーラーをダウンロードしてください。"} },
        { "런처 파일 경로가 설치 폴더 범위를 벗어나거나 너무 깁니다. 표준 Windows 계정 폴더에서 다시 시도해 주세요.", new[]{"A launcher path is outside the installation folder or too long. Try a standard Windows user folder.","启动器路径超出安装文件夹或过长。请在标准 Windows 用户文件夹中重试。","ランチャーのパスがインストール先の範囲外、または長すぎます。標準の Windows ユーザーフォルダーで再試行してください。"} },
        { "런처 파일 크기가 압축 파일 정보와 다릅니다. 다시 다운로드해 주세요.", new[]{"A launcher file size does not match the archive. Download it again.","启动器文件大小与压缩包信息不符。请重新下载。","ランチャーファイルのサイズがアーカイブ情報と一致しません。再ダウンロードしてください。"} },
        { "런처 파일 크기가 허용된 범위를 초과했습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"A launcher file exceeds the allowed size. Download the latest installer.","启动器文件大小超出允许范围。请下载最新版安装程序。","ランチャーファイルが許可サイズを超えています。最新のインストーラーをダウンロードしてください。"} },
        { "런처 파일과 설치 안내 파일의 이름이 충돌합니다. 최신 설치 파일로 다시 시도해 주세요.", new[]{"A launcher filename conflicts with the installation guide. Try the latest installer.","启动器文件与安装说明文件重名。请使用最新版安装程序重试。","ランチャーとインストールガイドのファイル名が競合しています。最新のインストーラーで再試行してください。"} },
        { "런처 파일의 압축이 완전히 풀리지 않았습니다. 다시 다운로드해 주세요.", new[]{"Launcher files were not fully extracted. Download them again.","启动器文件未完全解压。请重新下载。","ランチャーファイルを完全に展開できませんでした。再ダウンロードしてください。"} },
        { "바로가기 경로에 허용되지 않은 링크가 있습니다.", new[]{"The shortcut path contains a disallowed link.","快捷方式路径包含不允许的链接。","ショートカットのパスに許可されていないリンクがあります。"} },
        { "설치 안내 파일은 이번 설치의 임시 폴더에만 저장할 수 있습니다.", new[]{"The installation guide can only be saved in this installation's temporary folder.","安装说明只能保存到本次安装的临时文件夹。","インストールガイドは今回のインストール用一時フォルダーにのみ保存できます。"} },
        { "설치 안내 파일의 대상 폴더가 이번 설치 정보와 일치하지 않습니다.", new[]{"The installation guide destination does not match this installation.","安装说明目标文件夹与本次安装不符。","インストールガイドの保存先が今回のインストール情報と一致しません。"} },
        { "설치 안내 파일의 크기가 허용된 범위를 초과했습니다.", new[]{"The installation guide exceeds the allowed size.","安装说明文件超出允许大小。","インストールガイドが許可サイズを超えています。"} },
        { "설치 정보 형식이 올바르지 않습니다. 잠시 후 다시 시도해 주세요.", new[]{"Invalid installation data format. Try again later.","安装信息格式无效。请稍后重试。","インストール情報の形式が無効です。しばらくしてから再試行してください。"} },
        { "설치 정보의 크기가 올바르지 않습니다. 잠시 후 다시 시도해 주세요.", new[]{"Invalid installation data size. Try again later.","安装信息大小无效。请稍后重试。","インストール情報のサイズが無効です。しばらくしてから再試行してください。"} },
        { "설치 정보의 필수 항목이 올바르지 않습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"A required installation field is invalid. Download the latest installer.","安装信息的必填项无效。请下载最新版安装程序。","インストール情報の必須項目が無効です。最新のインストーラーをダウンロードしてください。"} },
        { "설치 폴더에 Windows 링크나 연결 폴더가 있습니다. 표준 Windows 계정 폴더에서 다시 시도해 주세요.", new[]{"The installation folder contains a Windows link or junction. Try a standard Windows user folder.","安装文件夹中包含 Windows 链接或目录联接。请使用标准 Windows 用户文件夹重试。","インストール先に Windows リンクまたはジャンクションがあります。標準の Windows ユーザーフォルダーで再試行してください。"} },
        { "안전한 GARROTIX 다운로드 주소가 아닙니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"This is not an approved GARROTIX download URL. Download the latest installer.","此地址不是获准的 GARROTIX 下载地址。请下载最新版安装程序。","許可された GARROTIX ダウンロード URL ではありません。最新のインストーラーをダウンロードしてください。"} },
        { "압축을 푼 런처 크기가 허용된 범위를 초과했습니다. 최신 설치 파일을 다시 받아 주세요.", new[]{"The extracted launcher exceeds the allowed size. Download the latest installer.","解压后的启动器大小超出允许范围。请下载最新版安装程序。","展開後のランチャーが許可サイズを超えています。最新のインストーラーをダウンロードしてください。"} },
        { "확인된 설치 정보가 없습니다. GARROTIX에서 최신 설치 파일을 다시 받아 주세요.", new[]{"No verified installation information is available. Download the latest installer from GARROTIX.","没有已验证的安装信息。请从 GARROTIX 下载最新版安装程序。","確認済みのインストール情報がありません。GARROTIX から最新のインストーラーをダウンロードしてください。"} }
    };

    /// <summary>
    /// Returns the first recognised language code that follows a --language switch, or "ko" when
    /// there is none. Only four codes are accepted: "ko", "en", "zh-CN" and "ja". The match is
    /// case-sensitive, so "EN" or "zh-cn" are ignored.
    /// </summary>
    private static string Initial()
    {
        // Element 0 of GetCommandLineArgs is the program path, which is why the scan starts at
        // index 1.
        string[] args = Environment.GetCommandLineArgs();
        // The condition i + 1 < args.Length guarantees a value exists after the switch. Example:
        // args {"setup.exe", "--language", "ja"} has Length 3; at i = 1, 2 < 3 holds, args[1] is
        // the switch and "ja" is in the list, so "ja" is returned. A trailing "--language" with
        // nothing after it is never examined. The loop keeps going after an unrecognised pair, so
        // "--language fr --language en" yields "en".
        for (int i = 1; i + 1 < args.Length; i++)
            if (args[i] == "--language" && Array.IndexOf(new[] { "ko", "en", "zh-CN", "ja" }, args[i + 1]) >= 0)
                return args[i + 1];
        // Korean is the fallback, which makes T return every string unchanged.
        return "ko";
    }
    /// <summary>
    /// Returns the translation of value for the current language, or value itself when the language
    /// is Korean or neither table has the string. With Current "zh-CN", T("취소") finds
    /// ["Cancel","取消","キャンセル"] in Words and returns "取消". T("설치 정보를 확인하는 중…") is found in
    /// Additional, so Words is never searched. Passing null while Current is not "ko" reaches
    /// Dictionary.TryGetValue, which throws ArgumentNullException for a null key. With Current
    /// "ko", the comparison short-circuits first, so null is returned as is.
    /// </summary>
    internal static string T(string value)
    {
        string[] translated;
        // The || and && short-circuit in this order: Korean returns before any lookup. Words is
        // only searched after Additional misses. The method returns early only when both lookups
        // fail, so translated is always assigned before the next line reads it.
        if (Current == "ko" || ((!Additional.TryGetValue(value, out translated)) && (!Words.TryGetValue(value, out translated)))) return value;
        // Maps Current to a column: "en" gives 0, "zh-CN" gives 1, anything else gives 2. Each
        // array has exactly three entries, so the index is always in range for the shown tables.
        return translated[Current == "en" ? 0 : Current == "zh-CN" ? 1 : 2];
    }
    /// <summary>
    /// Translates root and, recursively, every control beneath it, parents before children. It
    /// reads and writes Text on each control, so it has to run on the thread that created those
    /// controls, as Windows Forms requires. Controls added after a call stay untranslated until
    /// Apply is called again on a container that holds them.
    /// </summary>
    internal static void Apply(Control root)
    {
        if (!(root is ComboBox))
        {
            Tuple<string, string> state;
            string current = root.Text;
            // If the control still shows exactly what Apply last wrote, the remembered source is
            // used as the lookup key. Example: a button reading "취소" is first applied with Current
            // "en"; it becomes "Cancel" and ("취소","Cancel") is stored. After Current changes to
            // "ja", the text "Cancel" equals Item2, so "취소" is looked up and the button becomes
            // "キャンセル". Without this step, "Cancel" would be looked up, find no key, and stay in
            // English. If other code has since set a different text, it does not match Item2 and
            // becomes the new source instead.
            if (Original.TryGetValue(root, out state) && current == state.Item2) current = state.Item1;
            // Switching back to "ko" makes T return the source unchanged, which restores the
            // original Korean text. Text that matches no key, such as a version number or a name,
            // comes back identical.
            string translated = T(current);
            // The assignment is skipped when the control already shows the target text, so
            // unchanged controls are not written again.
            if (root.Text != translated) root.Text = translated;
            // The pair is stored on every visit, even when nothing changed, so Item2 always equals
            // what the control shows right after this call. Untranslated text stores equal halves,
            // for example ("1.0","1.0"). Any later text that happens to equal the stored Item2 is
            // treated as unchanged and mapped back to Item1.
            Original[root] = Tuple.Create(current, translated);
        }
        // Depth-first recursion through Controls reaches nested panels and group boxes at any
        // depth. Recursion depth equals the nesting depth of the form.
        foreach (Control child in root.Controls) Apply(child);
    }
}
