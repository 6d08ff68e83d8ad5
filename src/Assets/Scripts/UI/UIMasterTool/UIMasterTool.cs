/*
 * An admin panel whose buttons fetch or clear bug reports and list, add or clear a user's posts.
 * Awake adds one request component per operation to this object. Each click then copies the admin
 * id and password, plus for post calls the target UUID from game_id and the post fields, into that
 * request just before sending it. Send opens the loading box and runs the request as a coroutine
 * on this object.
 */
using UnityEngine;
using UnityEngine.UI;

// Master tool (admin): lists and deletes bug reports, lists, adds and deletes a user's posts.
public class UIMasterTool : MonoSingletonBase<UIMasterTool>
{
    // admin account, and the user (UUID) the posts are for
    public InputField id;
    public InputField pass;
    public InputField game_id;

    // the post to add
    public InputField inputPostType;    // 0 text only, 1 seed, 2 gold (UIPostItem)
    public InputField inputPostValue;
    public InputField inputPostText;

    public Button btnBugList;
    public Button btnBugClear;
    public Button btnPostList;
    public Button btnPostAdd;
    public Button btnPostClear;

    public UIBugList uiBugList;
    public UIPostList post;

    /// <summary>
    /// These public fields are replaced in Awake by freshly added components, so anything assigned
    /// to them in the Inspector is overwritten.
    /// </summary>
    public Http_BugList_Edit bugList;
    public Http_BugDelete_Edit bugDelete;
    public Http_BugClear_Edit bugClear;
    public Http_PostList_Edit postList;
    public Http_PostAdd_Edit postAdd;
    public Http_PostDelete_Edit postDelete;
    public Http_PostClear_Edit postClear;

    /// <summary>
    /// A request that is already connecting is left alone, with no second loading box. Otherwise
    /// the coroutine runs on this MonoBehaviour, so it stops if this object is deactivated or
    /// destroyed.
    /// </summary>
    void Send(HttpBase _http)
    {
        if (_http.isConnecting)
            return;

        MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();
        StartCoroutine(_http.Send());
    }

    void OnClick_BugList()
    {
        bugList.id = id.text;
        bugList.pass = pass.text;

        // The shown list is emptied before Send. It is emptied even when Send skips the call
        // because bugList is still connecting.
        uiBugList.Clear();
        Send(bugList);
    }

    void OnClick_BugClear()
    {
        bugClear.id = id.text;
        bugClear.pass = pass.text;
        Send(bugClear);
    }

    void OnClick_PostList()
    {
        postList.id = id.text;
        postList.pass = pass.text;
        postList.UUID = game_id.text;
        Send(postList);
    }

    void OnClick_PostAdd()
    {
        postAdd.id = id.text;
        postAdd.pass = pass.text;
        postAdd.UUID = game_id.text;
        // The request's fields are passed straight as out arguments: text that does not parse,
        // such as an empty box, sets the type or value to 0, and type 0 is a text-only post.
        int.TryParse(inputPostType.text, out postAdd.postType);
        int.TryParse(inputPostValue.text, out postAdd.postValue);
        postAdd.postText = inputPostText.text;
        Send(postAdd);
    }

    void OnClick_PostClear()
    {
        postClear.id = id.text;
        postClear.pass = pass.text;
        Send(postClear);
    }

    /// <summary>
    /// The request components are added before the listeners, so every button already has its
    /// request when it can first be clicked.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        bugList = gameObject.AddComponent<Http_BugList_Edit>();
        bugDelete = gameObject.AddComponent<Http_BugDelete_Edit>();
        bugClear = gameObject.AddComponent<Http_BugClear_Edit>();
        postList = gameObject.AddComponent<Http_PostList_Edit>();
        postAdd = gameObject.AddComponent<Http_PostAdd_Edit>();
        postDelete = gameObject.AddComponent<Http_PostDelete_Edit>();
        postClear = gameObject.AddComponent<Http_PostClear_Edit>();

        btnBugList.onClick.AddListener(OnClick_BugList);
        btnBugClear.onClick.AddListener(OnClick_BugClear);
        btnPostList.onClick.AddListener(OnClick_PostList);
        btnPostAdd.onClick.AddListener(OnClick_PostAdd);
        btnPostClear.onClick.AddListener(OnClick_PostClear);
    }
}
