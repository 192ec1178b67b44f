/*
 * Shows the profile pictures as a scrolling grid of 8 rows by 5 columns and tracks the selected
 * cell in a bool matrix. On close it saves the chosen picture index. Picture number n maps to cell
 * (n / 5, n % 5), and GetPictureNumber maps the first true cell back to a number. The public
 * accessors expose the matrix and the textures to code outside this class. Awake loads up to 39
 * textures, and SetUp marks the profile's current picture and reloads the rows.
 */
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;


public class UIPopup_ProfileSelectPicture : UIPopup {
    /// <summary>
    /// Picture number n sits at row n / 5, column n % 5; for example 12 maps to row 2, column 2.
    /// </summary>
    private const int MAX_SELECT_PICTURE_COL_COUNT = 5;
    private const int MAX_PICTURE_ROW_COUNT = 8;

    private RenbeVik.InfinityScrollView.InfinityScrollView _scrollView;
    /// <summary>
    /// Row count given to the scroll view; set to MAX_PICTURE_ROW_COUNT in Awake.
    /// </summary>
    private int _itemCount;

    /// <summary>
    /// Selection grid indexed [row, col]; SetSelectPicture(int) leaves exactly one cell true.
    /// </summary>
    private bool[,] _arrSelectPicture;

    private Texture[] _arrPicture;

    private Transform _content;
    private int _selectIdx;
    public int SelectIdx { get { return _selectIdx; } set { _selectIdx = value; } }

    protected override void Awake() {
        base.Awake();

        _content = transform.Find<Transform>("Dialog/ScrollRect/Viewport/Content");
        _scrollView = transform.Find<RenbeVik.InfinityScrollView.InfinityScrollView>("Dialog/ScrollRect");
        // row를 넘어서는 onSelect를 방지하기 위함.
        _scrollView.itemGenerate = 6;

        _itemCount = MAX_PICTURE_ROW_COUNT;

        _arrSelectPicture = new bool[_itemCount, MAX_SELECT_PICTURE_COL_COUNT];
        // Textures that fail to load leave null entries, and GetPciture returns null for those
        // indices.
        _arrPicture = new Texture[39];
        for (int i = 0; i < _arrPicture.Length; i++)
        {
            Texture texture = GlobalResource.GetImgProfile(i);
            if (null == texture)
            {
                continue;
            }
            _arrPicture[i] = texture;
        }
        _selectIdx = UserInfoManager.Profile.Picture;

       
        
        transform.Find<Button>("Dialog/CloseButton").AddEvent(OnClick_BtnClose);

    }

    public override void Init(params object[] args_) {
        base.Init(args_);
        SetUp();
    }

    /// <summary>
    /// Marks picture 0 and reloads, then does the same for the profile's picture. Each pass clears
    /// the grid first, so only the profile's cell stays true.
    /// </summary>
    private void SetUp() {
        ResetPicture();
        UpdateSelectPicture(0);
        ResetItem();

        SetSelectPicture(UserInfoManager.Profile.Picture);
    }

    private void UpdateSelectPicture(int picture_) {
        // picture_ must lie between 0 and 39 so that row picture_ / 5 stays below 8.
        _arrSelectPicture[picture_ / MAX_SELECT_PICTURE_COL_COUNT, picture_ % MAX_SELECT_PICTURE_COL_COUNT] = true; ;
    }

    private void SetSelectPicture(int picture_) {
        ResetPicture();
        UpdateSelectPicture(picture_);
        ResetItem();
    }

    // row, column 체크
    private int GetPictureNumber() {
        int row = 0;
        int col = 0;
        bool isCheck = false;
        for (row = 0; row < _itemCount; ++row) {
            for (col = 0; col < MAX_SELECT_PICTURE_COL_COUNT; ++col) {
                if (_arrSelectPicture[row, col]) {
                    isCheck = true;
                    break;
                }
            }
            if (isCheck == true) break;
        }

        // If nothing is selected, both loops run to the end and leave row 8 and col 5; resetting
        // them makes the result 0 instead of 45.
        if (row == _itemCount && col == MAX_SELECT_PICTURE_COL_COUNT) {
            row = 0;
            col = 0;
        }

        return row * MAX_SELECT_PICTURE_COL_COUNT + col;
    }

    public void ResetPicture() {
        for (int row = 0; row < _itemCount; ++row) {
            for (int col = 0; col < MAX_SELECT_PICTURE_COL_COUNT; ++col)
                _arrSelectPicture[row, col] = false;
        }
    }

    /// <summary>
    /// Tells the scroll view how many rows it has, and reloads only when there is at least one row.
    /// </summary>
    public void ResetItem() {
        _scrollView.Setup(_itemCount);
        if (0 < _itemCount) {
            _scrollView.InternalReload(false);
        }
    }

    /// <summary>
    /// Sets a single cell without clearing the others, so a caller that wants one selection must
    /// call ResetPicture first.
    /// </summary>
    public void SetSelectPicture(int row_, int col_, bool isSelect_) {
        _arrSelectPicture[row_, col_] = isSelect_;
    }

    public bool GetSelectPicture(int row_, int col_) {
        return _arrSelectPicture[row_, col_];
    }

    public Texture2D GetPciture(int idx_) {
        return _arrPicture[idx_] as Texture2D;
    }

    public int GetPictureLength() {
        return _arrPicture.Length;
    }

    /// <summary>
    /// The logged number comes from the selection grid, not from row_ and col_, so it reflects
    /// whichever cell was marked before this call.
    /// </summary>
    public void OnSelect(int row_, int col_) {
        NetworkManager.Log(ActionLog.CATEGORY.SELECT_PICTURE, ActionLog.ACTION.SELECT_PICTURE, (GetPictureNumber()).ToString());

        Debug.LogFormat("OnSelect({0}, {1})", row_, col_);
        Sound.Play("Meta_se_button_1");
    }



    /// <summary>
    /// Hides every selection marker under Content at paths item_{row}/Image{col+1}/Sel{col+1}; for
    /// example row 2, column 0 is "item_2/Image1/Sel1". Paths that are not found are skipped.
    /// </summary>
    public void DelSel() {

        for (int i=0; i < 8; i++) {
            for (int j=0; j < 5; j++) {
                Transform item = _content.Find("item_" + i + ("/Image") + (j + 1) + "/Sel" + (j + 1));
                if (item != null) {
                    item.gameObject.SetActive(false);
                }
            }
        }


    }
    

    public override void OnBackKeyEvent() {
        OnClick_BtnClose();
    }

    /// <summary>
    /// Close is called first, and the code after it still runs within this call.
    /// </summary>
    public void OnClick_BtnClose() {
        Close();

        int Picture = GetPictureNumber();
        // A changed picture is sent to the server and stored in the profile. In both branches the
        // texture is then fetched and pushed to the edit and profile popups, whose lookups are
        // used without null checks.
        if (Picture != UserInfoManager.Profile.Picture)
        {


            NetworkManager.instance.UpdatePicture(Picture, (int _) => { });
            UserInfoManager.Profile.Picture = Picture;

            UserInfoManager.GetPicture(null, UserInfoManager.PictureSize.ProfileDialog, (texture) =>
            {
                UIManager.instance.GetPopupInst<UIPopup_ProfileEdit>().SetPicture(texture);
                UIManager.instance.GetPopupInst<UIPopup_Profile>().UpdatePicture(texture);
				GameManager.instance.UpdateProfile();

			});
        } else {

           

            UserInfoManager.GetPicture(null, UserInfoManager.PictureSize.ProfileDialog, (texture) => {
                UIManager.instance.GetPopupInst<UIPopup_ProfileEdit>().SetPicture(texture);
                UIManager.instance.GetPopupInst<UIPopup_Profile>().UpdatePicture(texture);
            });

        }
    }
}
