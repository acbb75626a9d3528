/*
 * Keeps the player's item bar: a row of seven slots that scrolls over a list of collected items.
 * Items arrive from the save data and a preset list at start, or through StartItemToInventory,
 * which flies an object into its slot with AnimateToInventory and adds it when that animation
 * reports back through InventoryAnimationDone. Pressing a visible slot starts a DragFromInventory.
 * MouseTouchListener feeds it pointer events and, on release, either removes the used count or
 * animates the item back to its slot. Update advances the pending fly-in animations, the fade-out,
 * the drag and the show/hide slide each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InventoryController : MonoBehaviour
{
  #region Components

  public CameraControls CamControls;

  #endregion

  #region Object Fields

  /// <summary>
  /// Cached scene instance, filled on first access of instance.
  /// </summary>
  static InventoryController s_Instance;

  /// <summary>
  /// Items in display order. Each entry owns its cloned swatch and optional count text, and each
  /// item type appears at most once because AddToInventory bumps an existing entry instead of
  /// adding another.
  /// </summary>
  List<InvItem> m_inventory = new List<InvItem>();
  /// <summary>
  /// List index of the item shown in the first slot. Slots cover m_scrollIndex to LastSlotIdx.
  /// </summary>
  int m_scrollIndex;
  public float InvPickDelay = 0.5f;
  public float InvAnimTime = 0.7f;

  /// <summary>
  /// Running AnimateToInventory objects, stepped in Update until OnUpdate returns true.
  /// </summary>
  ArrayList m_animToInvs = new ArrayList();

  /// <summary>
  /// Hidden template for the count label. AddToInventory clones it and enables the clone's
  /// renderer.
  /// </summary>
  GameObject m_textCounter;

  /// <summary>
  /// My chapter data for getting how many items are needed to advance the plot
  /// </summary>
  private ChapterData m_chapDataScript;
  #endregion

  #region Unity Fields

  public AudioClip inventorySound;
  public GameObject inventoryParticle;

  public GameObject goMainCamera;
  public GameObject goUICamera;

  #endregion

  public bool AutoShowHide = false;
  public Vector3 InventoryDelta = new Vector3(0, 3.5f, 0);
  DragFromInventory m_dragger;
  GameObject m_InventoryObject;
  bool CameraControlsWereEnabled;            // for remembering the state of the CameraControls object,
  CameraControls CameraControlsScript;
  AnimateFromTo m_animShowHideInv = null;
  bool m_bInventoryVisible = false;
  FadeOut m_fadeAnim = null;

  /// <summary>
  /// Position of the Inventory object when the bar is closed. Both the show and hide slides start
  /// or end here.
  /// </summary>
  private Vector3 m_inventoryClosedPos;
  /// <summary>
  /// Collider box of the first slot, used by ApplyInventoryItemScale as the size an item is scaled
  /// to fit.
  /// </summary>
  private Rect m_InvItemBox;

  public TextMesh inventoryTextObject;

  public ShowHide LeftArrow;
  public ShowHide RightArrow;
  public float ItemWorldZ = 8f;
  public float DragXOffset = 50f;
  public Inventory_Items_t[] ExistingInventory;

  #region singleton

  /// <summary>
  /// Looks the controller up in the scene on first use and caches it. Returns null if none exists,
  /// and logs an error only in the editor.
  /// </summary>
  public static InventoryController instance
  {
    get
    {
      if ( s_Instance == null )
      {
        s_Instance = FindObjectOfType( typeof( InventoryController ) ) as InventoryController;
        if ( UnityEngine.Application.isEditor && s_Instance == null )
          Debug.LogError( "Could not locate a UIManager object. You have to have exactly one UIManager in the scene." );
      }

      return s_Instance;
    }
  }

  public static AudioSource GoAudio
  {
    get { return instance.audio; }
  }

  public void playPickupSound()
  {
    this.audio.PlayOneShot(inventorySound);
  }
  #endregion

  public List<InvItem> Inventory {
    get { return m_inventory; }
  }

  void Start()
  {
    if (inventoryTextObject != null)
    {
      inventoryTextObject.font.material.color = Color.red;
    }

    // The Inventory object and the slot box must be read before LoadInventory, because adding
    // items uses slot positions, parents clones under Inventory and scales them against
    // m_InvItemBox.
    m_InventoryObject = GameObject.Find("Inventory");
    m_inventoryClosedPos = m_InventoryObject.transform.position;

    m_textCounter = GameObject.Find("Inventory/ItemCountText");
    m_textCounter.renderer.enabled = false;

    var goChapData = GameObject.Find("ChapterData");
    if (goChapData == null)
    {
      Debug.Log("ChapterData game object not found");
    }
    else
    {
      m_chapDataScript = goChapData.GetComponent<ChapterData>();
      if (m_chapDataScript == null)
      {
        Debug.Log("ChapterData script not found");
      }

    }
    var goSlot1 = GameObject.Find("Inventory/InvSlot1");
    m_InvItemBox = Utils.GetCollideBox(goSlot1);

    LoadInventory();
    // Scrolling to index 0 leaves the scroll index unchanged, so this call sets only the arrow
    // visibility.
    ScrollMakeVisible(0);

    // Pointer events reach MouseTouchListener only after the UI layer has handled them.
    UIManager.instance.AddMouseTouchPostUIListener(0, MouseTouchListener);

    if (goMainCamera == null)
    {
      goMainCamera = GameObject.Find("Main Camera");
    }
    if (goMainCamera == null)
    {
      Debug.Log("InventoryController.Start(): Main Camera game object not found");
    }
    else
    {
      CameraControlsScript = goMainCamera.GetComponent<CameraControls>();
      if (CameraControlsScript == null)
      {
        Debug.Log("InventoryController.Start(): Main Camera does not have a CameraControls script");
      }
    }


    if (goUICamera == null)
    {
      goUICamera = GameObject.Find("UICamera");
    }
    if (goUICamera == null)
    {
      Debug.Log("InventoryController.Start(): UI Camera game object not found");
    }
  }

  void OnApplicationPause(bool pause)
  {
    Utils.EnableMouseEvents();
  }

  /// <summary>
  /// Rebuilds the list from GameSave. Each saved type is added once per unit of its saved count,
  /// and the entries in itemCount are matched to itemType by index. Does nothing when no GameSave
  /// exists.
  /// </summary>
  void LoadInventory()
  {
    if (GameSave.instance == null)
    {
      return;
    }

    Debug.Log("LoadInventory");
    int[] itemType;
    int[] itemCount;
    GameSave.instance.ReadInventory(out itemType, out itemCount);
    if (itemType != null && itemCount != null)
    {
      for (int i = 0; i < itemType.Length; ++i)
      {
        var itemObj = ChapterData.instance.FindInventoryItem(itemType[i]);
        if (itemObj != null && itemObj.gameObject != null)
        {
          if (itemCount.Length > i)
          {
            // AddToInventory only raises the count of an existing entry when the definition's
            // count is above 1. For a count-1 item, the repeat calls just rescroll and notify.
            for (int k = 0; k < itemCount[i]; ++k)
            {
              AddToInventory(itemObj.gameObject, itemObj.item, itemObj.count);
            }
          }
        }
        else
        {
          Debug.Log("Can't find item in ChapterData");
        }

      }
    }
    // The chapter flag makes the preset ExistingInventory items go in only on the first load of a
    // chapter. Later loads get them back from the save data.
    if (0 == GameSave.GetChapterInt("levelled_played", 0))
    {
      AddInventoryItemsFromList(ExistingInventory);
      Debug.Log("AddInventoryItemsFromList");
      GameSave.SetChapterInt("levelled_played", 1);
    }
  }

  /// <summary>
  /// Adds the preset items in the given list to the inventory
  /// </summary>
  void AddInventoryItemsFromList(Inventory_Items_t[] theList)
  {
    foreach (var item in theList)
    {
      InventoryItemDef itemObj = ChapterData.instance.FindInventoryItem((int)item);

      if (itemObj == null)
      {
        Debug.Log("Can't find inventory item preset in scene " + item);
      }
      else if (itemObj.gameObject == null)
      {
        Debug.Log("Can't add preset inventory item... be sure inventory csv has correct names " + item);
      }
      else
      {
        AddToInventory(itemObj.gameObject, itemObj.item, itemObj.count);
      }
    }
  }

  /// <summary>
  /// Drives an active drag. DRAG moves the dragged item. A release, a release off target or a lost
  /// touch ends the drag. The dragger's MouseUp reports how many units were used: a nonzero value
  /// removes them, and zero sends the item back to its slot.
  /// </summary>
  protected void MouseTouchListener(POINTER_INFO ptr)
  {
    if (!Utils.GoodTouch(ref ptr))
    {
      return;
    }
    if (m_dragger != null)
    {
      if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
      {
        m_dragger.Update(ref ptr);
      }
      else if (
        ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
        ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
        !Utils.IsTouching())
      {
        // Camera controls are turned back on only if DragFromInventory found them enabled when the
        // drag began.
        if (CameraControlsScript != null && CameraControlsWereEnabled)
        {
          CameraControlsScript.Enable();
          CameraControlsWereEnabled = false;
        }
        int nToRemove = m_dragger.MouseUp();
        if (nToRemove != 0)
        {
          RemoveFromInventory(m_dragger, nToRemove);
        }
        else
        {
          // A null scene object and particle, together with a slot index other than -1, make
          // InventoryAnimationDone snap the swatch back into that slot instead of adding a new
          // item.
          AnimateToInventory newAnim = new AnimateToInventory(this,
                      m_dragger.Item,
                      m_dragger.Item.DraggerObj,
                      null,
                      null,
                      m_dragger.Item.ID,
                      m_dragger.Item.DraggerObj.transform.position,
                      m_dragger.StartVector,
                      0f,
                      InvAnimTime,
                      m_dragger.InventorySlotIndex,
                      true, 0);
          newAnim.OnUpdate();
          m_animToInvs.Add(newAnim);
        }
        // Re-enables the mouse events that DragFromInventory turned off, and clears m_dragger so a
        // new drag can begin.
        Utils.EnableMouseEvents();
        m_dragger = null;
      }
    }
  }

  /// <summary>
  /// Per-frame stepping of the fly-in animations, the drag, the count fade-out and the bar slide.
  /// Each one is dropped once its step method returns true.
  /// </summary>
  void Update()
  {
    if (m_animToInvs != null && m_animToInvs.Count > 0)
    {
      AnimateToInventory removeAnim = null;
      foreach (AnimateToInventory anim in m_animToInvs)
      {
        if (anim.OnUpdate())
        {
          removeAnim = anim;
        }
      }
      // The finished animation is removed after the loop because an ArrayList can't change while
      // foreach enumerates it.
      if (removeAnim != null)
      {
        m_animToInvs.Remove(removeAnim);
      }
    }
    if (m_dragger != null)
    {
      m_dragger.Update();
    }
    if (m_fadeAnim != null && m_fadeAnim.Update())
    {
      m_fadeAnim = null;
    }
    if (null != m_animShowHideInv)
    {
      if (m_animShowHideInv.Animate())
      {
        m_animShowHideInv = null;
      }
    }
  }

  public bool HasInventoryItem(Inventory_Items_t id)
  {
    foreach (InvItem item in m_inventory)
    {
      if (item.ID == id)
      {
        return true;
      }
    }
    return false;
  }

  public int GetInventoryItemCount(Inventory_Items_t id)
  {
    foreach (InvItem item in m_inventory)
    {
      if (item.ID == id)
      {
        return item.Count;
      }
    }
    return 0;
  }

  #region public Inventory Add/Remove methods

  /// <summary>
  /// Adds one unit of an item type. An existing entry is scrolled into view and, when numberNeeded
  /// is above 1, has its count raised. A new type gets a clone of swatch parented under Inventory,
  /// placed in its slot and scaled to fit, plus a count label clone when numberNeeded is above 1.
  /// ChapterData is notified in both cases.
  /// </summary>
  public void AddToInventory(GameObject swatch, Inventory_Items_t id, int numberNeeded)
  {
    int idx = 0;
    int idxFound = -1;
    foreach (InvItem item in m_inventory)
    {
      if (item.ID == id)
      {
        idxFound = idx;
        if (numberNeeded > 1)
        {
          item.Count = item.Count + 1;
        }
      }
      idx++;
    }

    if (idxFound != -1)
    {
      ScrollMakeVisible(idxFound);
      ChapterData.instance.NotifyInventoryChanged(id);
    }
    else
    {
      // A new item goes at the end of the list. Scrolling to it first yields the visible slot
      // index it will occupy.
      idxFound = m_inventory.Count;
      int idxVisible = ScrollMakeVisible(idxFound);
      Vector3 newPosition = GetSlotPosition(idxVisible);

      GameObject swatchClone = (GameObject)Instantiate(swatch); //clone it
      GameObject textClone = null;
      GameObject inventoryObj = GameObject.Find("Inventory");
            
      swatchClone.transform.parent = inventoryObj.transform;
      swatchClone.transform.position = newPosition; //  this is also where the inventory jumps from
      ApplyInventoryItemScale(swatchClone, id, true);

      if (numberNeeded > 1)
      {
        //clone the text for # of items if multiple item
        textClone = (GameObject)Instantiate(m_textCounter); //clone it
        textClone.transform.parent = inventoryObj.transform;
        // The label is placed one unit nearer in z than the swatch so it renders in front of it.
        newPosition.z = newPosition.z - 1.0f;
        textClone.transform.position = newPosition;
        textClone.renderer.enabled = true;
      }

      InvItem invItem = new InvItem(swatchClone, textClone, id, numberNeeded);
      m_inventory.Add(invItem);
      ChapterData.instance.NotifyInventoryChanged(id);
    }
  }

  public void ScrollLeft()
  {
    if (m_scrollIndex >= 1)
    {
      ScrollMakeVisible(m_scrollIndex - 1);
    }
    Debug.Log("ScrollLeft to slot index " + (m_scrollIndex - 1));
  }

  public void ScrollRight()
  {
    Debug.Log("ScrollRight to slot index " + (LastSlotIdx + 1));
    if (LastSlotIdx < m_inventory.Count - 1)
    {
      ScrollMakeVisible(LastSlotIdx + 1);
    }
  }

  /// <summary>
  /// Shifts the window just enough to show invIndex and returns its slot within the window. With
  /// m_scrollIndex 0 and invIndex 9, the index rises by 9 - 6 to 3, the window becomes 3..9, and 6
  /// is returned. With m_scrollIndex 3 and invIndex 1, the index becomes 1 and 0 is returned.
  /// </summary>
  public int ScrollMakeVisible(int invIndex)
  {
    int lastIndex = m_scrollIndex;
    if (invIndex < m_scrollIndex)
    {
      m_scrollIndex = invIndex;
    }
    else if (invIndex > LastSlotIdx)
    {
      m_scrollIndex += invIndex - LastSlotIdx;
    }
    // Items are hidden or repositioned only when the window moved. Items already in view keep
    // their placement otherwise.
    if (m_scrollIndex != lastIndex)
    {
      int index = 0;
      foreach (InvItem item in m_inventory)
      {
        if ((index < m_scrollIndex) || (index > LastSlotIdx))
        {
          // not in view
          item.RenderEnable(false);
        }
        else
        {
          item.RenderEnable(true);
          item.SetPosition(GetSlotPosition(index - m_scrollIndex));
        }
        index++;
      }
    }
    AdjustArrows();

    return invIndex - m_scrollIndex;
  }

  /// <summary>
  /// The left arrow is hidden at scroll index 0. The right arrow is hidden when the last slot
  /// reaches or passes the last item.
  /// </summary>
  public void AdjustArrows()
  {
    if (LeftArrow != null && RightArrow != null)
    {
      if (m_scrollIndex == 0)
      {
        Debug.Log("Hiding Left arrow");
        LeftArrow.Hide(true, true);
      }
      else
      {
        Debug.Log("Showing left arrow");
        LeftArrow.Show(true, true);
      }

      if (LastSlotIdx >= (m_inventory.Count - 1))
      {
        RightArrow.Hide(true, true);
      }
      else
      {
        RightArrow.Show(true, true);
      }

    }
  }

  /// <summary>
  /// Gives the slot position an item of this type will fly to: its current entry, or the next free
  /// index if it is new. The view scrolls so that slot is visible.
  /// </summary>
  public Vector3 GetOpenSlotPosition(Inventory_Items_t invItem)
  {
    int invIndex = -1;
    int index = 0;

    foreach (InvItem item in m_inventory)
    {
      if (item.ID == invItem)
      {
        invIndex = index;
      }
      index++;
    }
    if (invIndex == -1)
    {
      invIndex = m_inventory.Count;
    }

    int slotIdx = ScrollMakeVisible(invIndex);

    return GetSlotPosition(slotIdx);
  }

  /// <summary>
  /// Maps a window slot 0 to 6 to the world position of InvSlot1 to InvSlot7. Any other value logs
  /// and gives the zero vector.
  /// </summary>
  Vector3 GetSlotPosition(int slotIndex)
  {
    var position = new Vector3(0, 0, 0);

    switch (slotIndex)
    {
      case 0:
        position = GameObject.Find("/Inventory/InvSlot1").transform.position;
        break;
      case 1:
        position = GameObject.Find("/Inventory/InvSlot2").transform.position;
        break;
      case 2:
        position = GameObject.Find("/Inventory/InvSlot3").transform.position;
        break;
      case 3:
        position = GameObject.Find("/Inventory/InvSlot4").transform.position;
        break;
      case 4:
        position = GameObject.Find("/Inventory/InvSlot5").transform.position;
        break;
      case 5:
        position = GameObject.Find("/Inventory/InvSlot6").transform.position;
        break;
      case 6:
        position = GameObject.Find("/Inventory/InvSlot7").transform.position;
        break;
      default:
        Debug.Log("GetSlotPosition FAIL" + slotIndex + " scrollPos " + m_scrollIndex);
        break;
    }

    return new Vector3(position.x, position.y, position.z);
  }

  /// <summary>
  /// Destroys the entry's objects and removes it. Later entries shift down one index, so those from
  /// invIndex onward are shown or hidden and moved to their new slot. The scroll index stays as it
  /// is.
  /// </summary>
  public void RemoveFromInventoryHelper(int invIndex)
  {
    InvItem item = m_inventory[invIndex];
    item.DestroyObjs();
    Inventory_Items_t itemType = item.ID;
    m_inventory.RemoveAt(invIndex);
    for (int index = invIndex; index < m_inventory.Count; ++index)
    {
      InvItem it = m_inventory[index];
      if ((index < m_scrollIndex) || (index > LastSlotIdx))
      {
        // not in view
        it.RenderEnable(false);
      }
      else
      {
        it.RenderEnable(true);
        it.SetPosition(GetSlotPosition(index - m_scrollIndex));
      }
    }
    ChapterData.instance.NotifyInventoryChanged(itemType);
  }

  /// <summary>
  /// Removes the first entry of this type. When asked, it also clears every ScreenToInventory under
  /// LevelMgr that targets this type: each one's scene item is killed and its object destroyed.
  /// </summary>
  public void RemoveFromInventory(Inventory_Items_t theItem, bool bRemoveSceneItems)
  {
    int idx = 0;
    foreach (InvItem item in m_inventory)
    {
      if (item.ID == theItem)
      {
        RemoveFromInventoryHelper(idx);
        break;
      }
      idx++;
    }
    if (bRemoveSceneItems)
    {
      GameObject levelMgr = GameObject.Find("/LevelMgr");
      ScreenToInventory[] ArrFromScreen = levelMgr.GetComponentsInChildren<ScreenToInventory>();

      foreach (ScreenToInventory item in ArrFromScreen)
      {
        if (item.Inventory == theItem)
        {
          item.KillSceneItem();
          GameObject.Destroy(item.gameObject);
        }
      }
    }
  }

  /// <summary>
  /// Takes numToRemove units of the dragged item's type. When more remain, the swatch returns to
  /// the drag start x at its slot's y, is rescaled for the bar, and the count drops. Otherwise it
  /// fades out over half a unit of FadeOut time, then RemoveFromInventoryHelper deletes the index
  /// found here.
  /// </summary>
  public void RemoveFromInventory(DragFromInventory dragger, int numToRemove)
  {
    int idxToDel = -1;
    int idx;

    for (idx = 0; idx < m_inventory.Count; ++idx)
    {
      if (m_inventory[idx].ID == dragger.Item.ID)
      {
        idxToDel = idx;
        break;
      }
    }

    if (idxToDel == -1)
    {
      return;
    }

    InvItem item = m_inventory[idxToDel];
    if (item.Count > numToRemove)
    {
      Vector3 basePos = GetSlotPosition(idxToDel - m_scrollIndex);
      Vector3 newPos = dragger.StartVector;
      newPos.y = basePos.y;

      item.Swatch.transform.position = newPos;
      item.Count = item.Count - numToRemove;
      ApplyInventoryItemScale(item.Swatch, item.ID, true);
      ChapterData.instance.NotifyInventoryChanged(item.ID);
    }
    else
    {
      m_fadeAnim = new FadeOut(item.Swatch, 0.5f, false, false, RemoveFromInventoryHelper, idxToDel);
    }
  }
  #endregion

  /// <summary>
  /// Drag offset is DragXOffset times 4, made negative when Handidness is false and the orientation
  /// is LandscapeLeft or LandscapeRight, and positive in every other case. With 50 a right-handed
  /// player gets -200.
  /// </summary>
  public float GetXOffset()
  {
    var xOffset = DragXOffset;
    iPhoneGeneration gene = iPhoneSettings.generation; 

    if (gene == iPhoneGeneration.iPhone4 || gene == iPhoneGeneration.iPodTouch4Gen || gene == iPhoneGeneration.iPad1Gen) {
      xOffset = xOffset * 4;
    } else {
      xOffset = xOffset * 4;
    }
    
    if (Screen.orientation == ScreenOrientation.LandscapeLeft && GameSave.Handidness == false) {
      xOffset = xOffset * -1 ; 
      Debug.Log("**********Current Offset is "+ xOffset+" LandscapeL and RightHanded**********"); 
    }
    else if (Screen.orientation == ScreenOrientation.LandscapeLeft && GameSave.Handidness == true) {
      xOffset = xOffset * 1;
      Debug.Log("**********Current Offset is "+ xOffset +" LandscapeL and LeftHanded**********"); 
    }
    else if (Screen.orientation == ScreenOrientation.LandscapeRight && GameSave.Handidness == false) 
    {
      xOffset = xOffset * -1;
      Debug.Log("**********Current Offset is "+ xOffset+" LandscapeR and RightHanded**********"); 
    }
    else {
      xOffset = xOffset * 1;
      Debug.Log("**********Current Offset is "+ xOffset +" LandscapeR and LeftHanded**********"); 
    }   
    return xOffset;   
  }
  /// <summary>
  /// Starts a drag of the item at list index invIndex, if no drag is active and the index exists.
  /// The swatch goes back to its defined scale, the bar closes when AutoShowHide is on, and camera
  /// controls and mouse events are turned off until release.
  /// </summary>
  void DragFromInventory(int invIndex)
  {
    Debug.Log("******** CURRENT ORIENTATION "+Screen.orientation+" ************************"); 
    var xOffset = GetXOffset();
    
    if (m_dragger == null && m_inventory.Count > invIndex)
    {
      ApplyInventoryItemScale(m_inventory[invIndex].Swatch, m_inventory[invIndex].ID, false);
      Debug.Log(m_inventory[invIndex].Swatch.name + " " + m_inventory[invIndex].Swatch.transform.parent.name + " " + m_inventory[invIndex].Swatch.transform.localScale);
      // The dragger gets the window slot, not the list index. That slot is later passed back as
      // the return target when nothing is used.
      m_dragger = new DragFromInventory(m_inventory[invIndex], invIndex - m_scrollIndex, xOffset, ItemWorldZ, goMainCamera.camera, goUICamera.camera);
      if (AutoShowHide)
      {
        if (m_bInventoryVisible)
        {
          ShowHideInventory();
        }
      }
      // Remembers whether the camera controls were on, so the release handler only re-enables
      // controls this drag turned off.
      if (CameraControlsScript != null)
      {
        CameraControlsWereEnabled = CameraControlsScript.IsEnabled();
        CameraControlsScript.DisableWithoutReset();
      }
      Utils.DisableMouseEvents();
    }
  }

  /// <summary>
  /// Only items whose definition is marked scaled are changed.
  /// </summary>
  void ApplyInventoryItemScale(GameObject go, Inventory_Items_t it, bool bForInv)
  {
    InventoryItemDef itemObj = ChapterData.instance.FindInventoryItem((int)it);
    if (itemObj != null)
    {
      // In the bar, x and y are set to the item's box size over the slot box size: a box 2 wide
      // and 1 high against a 1 by 1 slot gives scale 2, 1.
      if (bForInv && itemObj.scaled)
      {
        Rect rect = Utils.GetGameObjectBox(itemObj.gameObject);
        Vector3 ls = go.transform.localScale;
        float h = rect.height / m_InvItemBox.height;
        float w = rect.width / m_InvItemBox.width;
        ls.x = w;
        ls.y = h;
        go.transform.localScale = ls;
      }
      else if (itemObj.scaled)
      {
        // Outside the bar, the template's scale is divided by the parent's scale so the world size
        // matches the template. A template scale of 1 under a parent of 0.5 gives a local scale of
        // 2.
        Vector3 partentScale = go.transform.parent.localScale;
        Vector3 invPickScale = itemObj.gameObject.transform.localScale;
        invPickScale.x = invPickScale.x / partentScale.x;
        invPickScale.y = invPickScale.y / partentScale.y;
        go.transform.localScale = invPickScale;
      }
    }
  }

  /// <summary>
  /// Slot press handlers: slot n drags the list item at m_scrollIndex + n - 1.
  /// </summary>
  void BeginDragInv1()
  {
    DragFromInventory(m_scrollIndex);
  }
  void BeginDragInv2()
  {
    DragFromInventory(m_scrollIndex + 1);
  }
  void BeginDragInv3()
  {
    DragFromInventory(m_scrollIndex + 2);
  }
  void BeginDragInv4()
  {
    DragFromInventory(m_scrollIndex + 3);
  }
  void BeginDragInv5()
  {
    DragFromInventory(m_scrollIndex + 4);
  }
  void BeginDragInv6()
  {
    DragFromInventory(m_scrollIndex + 5);
  }
  void BeginDragInv7()
  {
    DragFromInventory(m_scrollIndex + 6);
  }

  /// <summary>
  /// List index in the seventh slot, the last one of the window.
  /// </summary>
  int LastSlotIdx
  {
    get { return m_scrollIndex + 6; }
  }

  /// <summary>
  /// Looks the scene object, the flying bar object and the optional start proxy up by name, then
  /// delegates. It logs and stops if either of the first two is missing.
  /// </summary>
  public void StartItemToInventory(string itemName, string invItemName, Inventory_Items_t invId, string itemProxyName = null)
  {
    GameObject obj = GameObject.Find( itemName );
    GameObject proxy = null;
    if ( itemProxyName != null )
    {
      proxy = GameObject.Find( itemProxyName );
    }
    if (obj != null)
    {
      GameObject invUIObj = GameObject.Find( invItemName );
      if (invUIObj != null)
      {
        StartItemToInventory( obj, invUIObj, invId, proxy );
      }
      else
      {
        Debug.Log( "StartItemToInventory: can't find Inventory Item " + invItemName );
      }
    }
    else
    {
      Debug.Log( "StartItemToInventory: can't find Inventory Item " + itemName );
    }
  }

  /// <summary>
  /// Flies invAnim from obj, or from objProxy when given, to the open slot for invId, with a
  /// particle clone and a start delay of InvPickDelay. The return slot -1 makes
  /// InventoryAnimationDone add the item when the flight ends.
  /// </summary>
  public void StartItemToInventory(GameObject obj, GameObject invAnim, Inventory_Items_t invId, GameObject objProxy, bool bFadeOutObj = true)
  {
    if (obj == null)
    {
      Debug.Log("StartItemToInventory missing game object to drag from");
      return;
    }
    if (invAnim == null)
    {
      Debug.Log("StartItemToInventory missing inventory object for drag operation");
      return;
    }

    Vector3 animStart = obj.transform.position;
    if (objProxy != null)
    {
      animStart = objProxy.transform.position;
    }

    invAnim.transform.position = animStart;
    invAnim.renderer.enabled = true;

    GameObject goParticle = (GameObject)Instantiate(inventoryParticle);
    AnimateToInventory newAnim = new AnimateToInventory(this,
                                                        null,
                                                        invAnim,
                                                        obj,
                                                        goParticle,
                                                        invId,
                                                        animStart,
                                                        GetOpenSlotPosition(invId),
                                                        InvPickDelay,
                                                        InvAnimTime,
                                                        -1,
                                                        bFadeOutObj, 1000);

    newAnim.OnUpdate();
    m_animToInvs.Add(newAnim);
  }

  /// <summary>
  /// Callback from AnimateToInventory. With -1 the item is added with the count ChapterData
  /// requires, and the flying object is hidden. Otherwise the object is rescaled and set into the
  /// given window slot.
  /// </summary>
  public void InventoryAnimationDone(AnimateToInventory _anim, GameObject obj, Inventory_Items_t invItem, int retToSlot)
  {
    if (-1 == retToSlot)
    {
      AddToInventory(obj, invItem, m_chapDataScript.RequiredItems(invItem));
      obj.renderer.enabled = false;
    }
    else
    {
      ApplyInventoryItemScale(obj, invItem, true);
      obj.transform.position = GetSlotPosition(retToSlot);
    }
  }

  public void HideInventory()
  {
    if (m_bInventoryVisible)
      ShowHideInventory();
  }

  /// <summary>
  /// Toggles the bar by sliding Inventory between its closed position and closed plus
  /// InventoryDelta. The story menu is shown or hidden with it, and the camera menu is too except
  /// in HardMode. Calls made while a slide is running are ignored.
  /// </summary>
  public void ShowHideInventory()
  {
    GameObject menuStoryObj = GameObject.Find("menuStory");
    ShowHide menuStoryShowHide = menuStoryObj.GetComponent<ShowHide>();
    GameObject menuCameraObj = GameObject.Find("menuCamera");
    ShowHide menuCameraShowHide = menuCameraObj.GetComponent<ShowHide>();
    if (null == m_animShowHideInv)
    {
      if (!m_bInventoryVisible)
      {
        if (GameSave.GamePlayMode != PlayMode.HardMode)
        {
          menuCameraShowHide.Show(true, true);
        }
        menuStoryShowHide.Show(true, true);

        m_animShowHideInv = new AnimateFromTo(m_InventoryObject, m_inventoryClosedPos, m_inventoryClosedPos + InventoryDelta, 0.0f, 0.25f, 0.0f, false);
        m_bInventoryVisible = true;
        m_animShowHideInv.Animate();
      }
      else
      {
        if (GameSave.GamePlayMode != PlayMode.HardMode)
        {
          menuCameraShowHide.Hide(true, true);
        }
        menuStoryShowHide.Hide(true, true);
        // Closing starts from the current position, so the slide starts wherever the bar now sits.
        m_animShowHideInv = new AnimateFromTo(m_InventoryObject, m_InventoryObject.transform.position, m_inventoryClosedPos, 0.0f, 0.25f, 0.0f, false);
        m_animShowHideInv.Animate();
        m_bInventoryVisible = false;
      }
    }
  }
}
