/*
 * Runs customer visits one at a time. It builds an order of one or two drugs, fills the ID and
 * prescription data on DocumentsViewHost, shows the greeting, opens the register view, and at the
 * end picks a closing line and calls in the next ship or the next day. GetOrder starts a visit,
 * the timed coroutine from ShowView calls Action to open the register, and FinishDialogue closes
 * the visit and schedules RequestNewCustomer or GameManager.instance.StartNewDay. All these steps
 * share the order list, EventID and the scroll view entries, where entry i shows drugsList[i]. The
 * static instance gives other scripts access to the first manager created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RensaTo.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
  /// <summary>
  /// A catalog entry. The usecase word is matched as a substring of the greeting text in
  /// getUsecaseDrugs.
  /// </summary>
  public class Drug
  {
    public string name;
    public bool adults18;
    public bool adults21;
    public bool prescription;
    public float price;
    public string usecase;
    public string description;

    public Drug(string name, bool adults18, bool adults21, bool prescription, string usecase, float price, string description)
    {
      this.name = name;
      this.adults18 = adults18;
      this.adults21 = adults21;
      this.prescription = prescription;
      this.price = price;
      this.usecase = usecase;
      this.description = description;
    }

    /// <summary>
    /// Appends one tag per set flag in a fixed order. For example, a drug with adults18 and
    /// prescription set gives "Name (18+) (P!)".
    /// </summary>
    public string NameWithRestriction()
    {
      string toReturn = name;
      if (adults18) toReturn += " (18+)";
      if (adults21) toReturn += " (21+)";
      if (prescription) toReturn += " (P!)";
      return toReturn;
    }
  };

  /// <summary>
  /// Set by the first Awake; any later manager destroys its own GameObject.
  /// </summary>
  public static DialogueManager instance;
  /// <summary>
  /// The dialogue step read by Action. At 0 the greeting is showing and the next Action opens the
  /// register, and FinishDialogue sets it to -1.
  /// </summary>
  [SerializeField] private int EventID;
  [SerializeField] private Text dialogueBox;
  [SerializeField] private GameObject customerAvatar;
  public GameObject registyView;
  [SerializeField] private Text orderText, orderTextSplit1, orderTextSplit2;
  [SerializeField] private GameObject scrollViewContentHost;
  /// <summary>
  /// Filled in Awake from the content host's children in child order. Entry i is filled from
  /// drugsList[i], so there can be no more entries than drugs.
  /// </summary>
  public GameObject[] scrollViewEntries;
  public List<Drug> drugsList = new List<Drug>();
  /// <summary>
  /// Counts ship arrivals. Awake sends allShips[0] in, then RequestNewCustomer alternates between
  /// allShips[1] and allShips[0] by parity, so at least two ships are needed.
  /// </summary>
  private int currentShipID;
  public GameObject[] allShips;
  public GameObject currentShip;

  /// <summary>
  /// The in-game date that every generated ID and prescription date is offset from and compared
  /// against.
  /// </summary>
  public System.DateTime currentDateTime = new System.DateTime(2077, 10, 24);
  [SerializeField] private Text currentDateText;

  /// <summary>
  /// The current customer's order as (drug, quantity) pairs. GetOrder and GetOrderScripted add at
  /// most two entries, and the order text reads only order[0] and order[1].
  /// </summary>
  public List<System.Tuple<Drug, int>> order = new List<System.Tuple<Drug, int>>();

  [SerializeField] private int customerToday;
  /// <summary>
  /// Incremented before each use, so the first greeting is greetingBase[1] and index 0 comes up on
  /// the seventh call.
  /// </summary>
  private int greetingBaseIndex;
  /// <summary>
  /// Greetings steer the order by substring. One containing "prescription" limits the choice to
  /// prescription drugs, and "cold", "pain" or "sedative" select drugs with that usecase. Lines
  /// with none of these words, such as the migraine line, fall back to a random drug.
  /// </summary>
  private readonly string[] greetingBase = new string[]{
        "Pssst, so I'm trying to buy some more different colored pills for my personal collection. I'll pay you twice the price if you \"forget\" to check my prescription.",
        "Hello, I need something to relieve this horrible migraine, would you hurry up please",
        "Good day, *cough* I am looking for some cold medication",
        "Hey, quit starring at me!.. Ah wait.. I mean.. I need some sedative medications",
        "Brrrr it's so cold outside! I hate this time of year..",
        "Oh howdy! I've just moved to this part of town recently, it's alright here. Yeaaah, just get me some painkillers thanks",
        "..ughhh... hmmm... hmm..."
    };

  private readonly string[] hasID = new string[]{
        "Hmm.. Let me take a look.. ah, here it is",
        "Yup, here you go"
    };

  private readonly string[] missingID = new string[]{
        "Hmm, let me see.. I guess I left it at home haha whoops. It's not gonna be a problem though, right?",
        "I don't have it on me, but you trust me right?"
    };

  private readonly string[] hasPrescription = new string[]{
        "Yes, here you go!",
        "Juuuust got this from the doctor, here!"
    };

  private readonly string[] missingPrescription = new string[]{
        "Let me take a look in my bag.. hmm... Nope, I guess I left it home, but I swear I have it! You trust me, right?",
        "Do I even need a prescription for these medications? I'm sure I don't",
        "Ummm, no, I don't have any prescriptions, do I need one?"
    };

  private readonly string[] endConversationWell = new string[]{
        "Thank you! Have a good day!",
        "Geez it took you long.. but yeah thanks",
        "Good service here even though you don't talk much. I'll be back for refills!"
    };

  private readonly string[] endConversationPoorly = new string[]{
        "I thought you were cool.. Whatever, I'll go buy it at some other pharmacy..",
        "Whatever dude you could not check my IDs and stuff, couldn't you",
        "Oh my God I literally left it home.. Whatever"
    };
  private readonly string[] endConversationNotFullOrder = new string[]{
        "Mhmm that's not everything I've ordered! But meh, whatever, thanks.."
    };

  private string greetingString;

  /// <summary>
  /// Keeps HideView from firing the Disappear trigger twice in a row.
  /// </summary>
  private bool viewIsHidden = true;

  private string GetGreeting()
  {
    greetingBaseIndex++;
    return greetingBase[greetingBaseIndex % greetingBase.Length];
  }

  private void GetOrder()
  {//Random generation of what the client needs
    // The banner is hidden while a customer is served, and FinishDialogue shows it again.
    CustomFeedController.Instance.GetComponentInChildren<AdController>().HideBanner();

    customerToday++;
    // The first three customers of day 0 get fixed orders 0, 1 and 2 from GetOrderScripted, which
    // does its own display setup.
    if (GameManager.instance.day == 0 && customerToday <= 3)
    {
      GetOrderScripted(customerToday - 1);
      return;
    }


    order.Clear();

    greetingString = GetGreeting();
    // True only for greetingBase[0]. That line contains no usecase word, so the fallback below
    // always handles it.
    bool prescriptionOnly = greetingString.Contains("prescription");

    List<Drug> valideList = getUsecaseDrugs(greetingString, prescriptionOnly);

    if (valideList.Count == 0)
    {//if there's no valid choices due to no prescription over the "I need drugs for bad migraine" generation
      order.Add(new System.Tuple<Drug, int>(drugsList[UnityEngine.Random.Range(0, drugsList.Count)], UnityEngine.Random.Range(1, 3)));
    }
    else
    {
      // Random.Range(1, 3) gives a quantity of 1 or 2.
      order.Add(new System.Tuple<Drug, int>(valideList[UnityEngine.Random.Range(0, valideList.Count)], UnityEngine.Random.Range(1, 3)));
    }
    // Half the time a second drug is offered. It must differ by name from the first, and two
    // prescription drugs are never paired, so an order has at most one prescription drug.
    if (UnityEngine.Random.Range(0, 2) == 0)
    {
      System.Tuple<Drug, int> candidate = new System.Tuple<Drug, int>(drugsList[UnityEngine.Random.Range(0, drugsList.Count)], UnityEngine.Random.Range(1, 3));
      if (candidate.Item1.name != order[0].Item1.name)
      {
        if (!order[0].Item1.prescription || !candidate.Item1.prescription)
        {
          order.Add(candidate);
        }
      }
    }

    bool anyPrescription = false;
    int anyAgeRestriction = 0;
    for (int i = 0; i < order.Count; i++)
    {//determing the age restictions depending on what the drugs require
      // The 21 check runs first and the 18 check requires a value below 18, so the highest
      // restriction wins. For example, Escitalokast with Flutulosin gives 21.
      if (order[i].Item1.adults21 && anyAgeRestriction < 21)
      {
        anyAgeRestriction = 21;
      }
      if (order[i].Item1.adults18 && anyAgeRestriction < 18)
      {
        anyAgeRestriction = 18;
      }
      if (order[i].Item1.prescription)
      {
        anyPrescription = true;
      }
    }
    // An order containing a prescription drug comes with a prescription 7 times in 10, and an
    // age-restricted order comes with an ID 8 times in 10. Orders without these restrictions never
    // present them.
    DocumentsViewHost.instance.hasPrescription = anyPrescription && UnityEngine.Random.Range(0, 10) < 7;

    DocumentsViewHost.instance.hasID = anyAgeRestriction >= 18 && UnityEngine.Random.Range(0, 10) < 8;
    GenerateIDandPrescriptionInfo(anyAgeRestriction);
    valideList.Clear();
    dialogueBox.text = greetingString;
    customerAvatar.GetComponent<AvatarCustomizor>().Randomize();
    // The greeting auto-hides after 4 seconds and then calls Action. EventID is reset last, so
    // that Action opens the register.
    ShowView(4, Action);
    UpdateScrollViewInformation();
    DocumentsViewHost.instance?.ResetViews();
    EventID = 0;
  }

  /// <summary>
  /// Marks both documents valid, then clears a flag for each flaw it plants: a 1-in-5 chance of a
  /// second prescription name, an ID that has expired, or a prescription issued after or expired
  /// before currentDateTime.
  /// </summary>
  private void GenerateIDandPrescriptionInfo(int ageRestriction)
  {
    DocumentsViewHost.instance.validId = true;
    DocumentsViewHost.instance.validPrescription = true;
    string name = UtililyFunctionsStatic.GenerateAName();
    DocumentsViewHost.instance.PrescriptionName.text = name;
    DocumentsViewHost.instance.IDName.text = name;

    // The new name can match the old one, so the prescription is marked invalid only when the two
    // texts actually differ.
    if (UnityEngine.Random.Range(0, 5) == 0)
    {
      DocumentsViewHost.instance.PrescriptionName.text = UtililyFunctionsStatic.GenerateAName();
      if (DocumentsViewHost.instance.PrescriptionName.text != DocumentsViewHost.instance.IDName.text)
      {
        Debug.Log("Names don't match");
        DocumentsViewHost.instance.validPrescription = false;
      }
    }

    // The year offset is -ageRestriction minus a value from -2 to 11. For an 18+ order this gives
    // -16 to -29 years, plus -6..5 months and -15..14 days, so some holders are younger than the
    // restriction. This method sets no flag for age.
    DocumentsViewHost.instance.IDBirthDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, -ageRestriction - UnityEngine.Random.Range(-2, 12), UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-15, 15));
    DocumentsViewHost.instance.IDBirthDate.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.IDBirthDay);

    // The expiry is offset by 0..3 years, -2..9 months and -15..14 days. For example, 0 years and
    // -2 months lands before the current date and marks the ID invalid.
    DocumentsViewHost.instance.IDExpirationDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, UnityEngine.Random.Range(0, 4), UnityEngine.Random.Range(-2, 10), UnityEngine.Random.Range(-15, 15));
    DocumentsViewHost.instance.IDExpirationDate.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.IDExpirationDay);
    if (DocumentsViewHost.instance.IDExpirationDay.CompareTo(currentDateTime) < 0)
    {
      Debug.Log("ID expired");
      DocumentsViewHost.instance.validId = false;
    }


    DocumentsViewHost.instance.PrescriptionIssueDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, 0, UnityEngine.Random.Range(-4, 0), UnityEngine.Random.Range(-15, 15));
    DocumentsViewHost.instance.PrescriptionDateOfIssue.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.PrescriptionIssueDay);
    if (DocumentsViewHost.instance.PrescriptionIssueDay.CompareTo(currentDateTime) > 0)
    {
      Debug.Log("Prescription invalid issue date");
      DocumentsViewHost.instance.validPrescription = false;
    }

    // With a 0 year offset and -2..9 months, some prescriptions come out already expired.
    DocumentsViewHost.instance.PrescriptionExpirationDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, 0, UnityEngine.Random.Range(-2, 10), UnityEngine.Random.Range(-15, 15));
    DocumentsViewHost.instance.PrescriptionExpirationDate.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.PrescriptionExpirationDay);
    if (DocumentsViewHost.instance.PrescriptionExpirationDay.CompareTo(currentDateTime) < 0)
    {
      Debug.Log("Prescription expired");
      DocumentsViewHost.instance.validPrescription = false;
    }

    // Writes the name of the order's prescription drug. If the order has none, the field keeps its
    // previous text.
    for (int i = 0; i < order.Count; i++)
    {
      if (order[i].Item1.prescription)
      {
        DocumentsViewHost.instance.PrescriptionMedication.text = order[i].Item1.name;
      }
    }
  }

  void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }
    else
    {
      Destroy(gameObject);
    }
    // Sends the first ship in at startup and leaves currentShipID at 1 for RequestNewCustomer.
    allShips[currentShipID].GetComponent<Animator>().SetTrigger("Enter");
    currentShipID++;
    scrollViewEntries = new GameObject[scrollViewContentHost.transform.childCount];
    for (int i = 0; i < scrollViewContentHost.transform.childCount; i++)
    {
      scrollViewEntries[i] = scrollViewContentHost.transform.GetChild(i).gameObject;
    }
    currentDateText.text = UtililyFunctionsStatic.DateToString(currentDateTime);
    // The order of this list is the index order used by the scroll entries and by the
    // drugsList[0], [1], [2] and [3] picks in GetOrderScripted.
    drugsList.Add(new Drug("Atenetine", false, false, false, "cold", 8f, "Generic cold medication"));
    drugsList.Add(new Drug("Citalomorphine", true, false, true, "pain", 14f, "Very strong painkillers"));
    drugsList.Add(new Drug("Escitalokast", false, true, false, "sedative", 8f, "Calms people down, but don't sell this to kids"));
    drugsList.Add(new Drug("Flutulosin", true, false, false, "pain", 10f, "Slightly stronger than Meloxopion"));
    drugsList.Add(new Drug("Furosenin", true, false, true, "cold", 10f, "Kills the cold and your brain cells"));
    drugsList.Add(new Drug("Meloxopion", false, false, false, "pain", 7f, "Stuff you take when you cut a finger"));
    drugsList.Add(new Drug("Ventopion", true, false, true, "sedative", 15f, "Very strong sedative medication"));
  }

  /// <summary>
  /// Collects drugs whose usecase word appears in the greeting; with prescriptionOnly, only
  /// prescription drugs count. For example, "cold medication" yields Atenetine and Furosenin.
  /// </summary>
  private List<Drug> getUsecaseDrugs(string greeting, bool prescriptionOnly)
  {
    List<Drug> toReturn = new List<Drug>();
    for (int i = 0; i < drugsList.Count; i++)
    {
      if (greeting.Contains(drugsList[i].usecase))
      {
        if (!prescriptionOnly || drugsList[i].prescription)
        {
          toReturn.Add(drugsList[i]);
        }
      }
    }
    return toReturn;
  }

  public void UpdateScrollViewInformation()
  {
    // An empty order ends the visit at once as unsuccessful.
    if (order.Count <= 0)
    {
      FinishDialogue(false);
      return;
    }

    // Produces text such as "Atenetine x2, Meloxopion x1". The split texts add restriction tags to
    // each name.
    orderText.text = order[0].Item1.name + " x" + order[0].Item2 + (order.Count > 1 ? ", " + order[1].Item1.name + " x" + order[1].Item2 : string.Empty);
    orderTextSplit1.text = order[0].Item1.NameWithRestriction() + (order.Count > 1 ? "," : string.Empty);
    orderTextSplit2.text = order.Count > 1 ? order[1].Item1.NameWithRestriction() : string.Empty;

    // Relies on each entry's child order. Texts 0, 1 and 2 are the quantity, name and description,
    // images 4, 5 and 6 show the 18+, prescription and 21+ flags, and image 7 marks drugs the
    // customer did not order.
    for (int i = 0; i < scrollViewEntries.Length; i++)
    {
      GameObject scrollViewEntry = scrollViewEntries[i];
      scrollViewEntry.GetComponentsInChildren<Text>()[1].text = drugsList[i].name;
      scrollViewEntry.GetComponentsInChildren<Text>()[0].text = "0";
      scrollViewEntry.GetComponentsInChildren<Text>()[2].text = drugsList[i].description;
      scrollViewEntry.GetComponentsInChildren<Image>()[4].enabled = drugsList[i].adults18;
      scrollViewEntry.GetComponentsInChildren<Image>()[5].enabled = drugsList[i].prescription;
      scrollViewEntry.GetComponentsInChildren<Image>()[6].enabled = drugsList[i].adults21;
      bool thisIsNotInTheOrder = true;
      for (int j = 0; j < order.Count; j++)
      {
        if (order[j].Item1 == drugsList[i])
        {
          thisIsNotInTheOrder = false;
        }
      }
      scrollViewEntry.GetComponentsInChildren<Image>()[7].enabled = thisIsNotInTheOrder;
      // The selector limit is reset to 0, then raised to the ordered quantity. The player can
      // therefore pick up to what was ordered, and nothing for drugs not in the order.
      scrollViewEntry.GetComponentInChildren<NumberSelectorScript>().SetMax(0);
      scrollViewEntry.GetComponentInChildren<NumberSelectorScript>().SetNumber(0);
      for (int j = 0; j < order.Count; j++)
      {
        if (order[j].Item1.name == drugsList[i].name)
        {
          scrollViewEntry.GetComponentInChildren<NumberSelectorScript>().SetMax(order[j].Item2);
        }
      }
    }

  }

  public void TriggerDialogueID(bool present)
  {
    // The reply stays up for 5 seconds and then hides with no follow-up action.
    ShowView(5, null);
    dialogueBox.text = !present ? missingID[UnityEngine.Random.Range(0, missingID.Length)] : hasID[UnityEngine.Random.Range(0, hasID.Length)];
  }

  public void TriggerDialoguePrescription(bool present)
  {
    ShowView(5, null);
    dialogueBox.text = !present ? missingPrescription[UnityEngine.Random.Range(0, missingPrescription.Length)] : hasPrescription[UnityEngine.Random.Range(0, hasPrescription.Length)];
  }

  public void HideView()
  {
    if (!viewIsHidden)
    {
      viewIsHidden = true;
      GetComponent<Animator>().SetTrigger("Disappear");
      // Hiding the view also sets Time.timeScale back to 1.
      Time.timeScale = 1;
    }
  }

  public void ShowView(float autoHide, System.Action actionAfter = null)
  {
    viewIsHidden = false;
    GetComponent<Animator>().SetTrigger("Appear");
    registyView.GetComponentInChildren<Tutorial>()?.gameObject.SetActive(true);

    // With autoHide of 0 or less, the view stays until HideView is called. Otherwise
    // StopAllCoroutines cancels any pending timer, so only the latest hide and its action run.
    if (autoHide > 0)
    {
      StopAllCoroutines();
      StartCoroutine(AutoHideViewCoroutine(autoHide, actionAfter));
    }
  }

  IEnumerator AutoHideViewCoroutine(float time, System.Action actionAfter)
  {
    yield return new WaitForSeconds(time);
    HideView();
    actionAfter?.Invoke();
  }


  public void Action()
  {
    switch (EventID)
    {
      // The first Action after a greeting hides it, opens the register and moves EventID on, so
      // later calls only hide the view.
      case 0:
        HideView();
        registyView.SetActive(true);
        EventID++;
        // At tutorial steps 0, 2 and 6, the matching tutorial screen opens and the step advances.
        // When TutorialHub.Instance is null, these comparisons are false.
        if (TutorialHub.Instance?.EventID == 0 || TutorialHub.Instance?.EventID == 2 || TutorialHub.Instance?.EventID == 6)
        {
          TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID].SetActive(true);
          TutorialHub.Instance.EventID++;
        }
        break;
      default:

        HideView();
        break;
    }
  }

  public void ResetDialogue(GameObject currentShip = null)
  {
    EventID = 0;
    registyView.SetActive(false);
    GetOrder();
    // Removes every open ContextualPopup, then records the ship that FinishDialogue will send off.
    // Left null, no exit animation plays.
    ContextualPopup[] popups = FindObjectsOfType<ContextualPopup>();
    foreach (ContextualPopup popup in popups)
    {
      popup.DestroyPopup();
    }
    this.currentShip = currentShip;
  }

  public void FinishDialogue(bool successfulPurchase)
  {
    int sum = 0;
    // The sum is the ordered total minus the selected total. For example, an order of 2 + 1 with
    // only 2 selected leaves 1, which picks the incomplete-order line. An unsuccessful visit keeps
    // 0 and gets the poor ending.
    if (successfulPurchase)
    {
      for (int i = 0; i < order.Count; i++)
      {
        sum += order[i].Item2;
      }
      for (int i = 0; i < scrollViewEntries.Length; i++)
      {
        sum -= scrollViewEntries[i].GetComponentInChildren<NumberSelectorScript>().GetNumber();
      }
    }
    // With EventID at -1, any later Action only hides the view.
    EventID = -1;
    DocumentsViewHost.instance.HideView();
    registyView.SetActive(false);
    currentShip?.GetComponent<Animator>().SetTrigger("Exit");
    currentShip = null;
    dialogueBox.text = sum > 0 ? endConversationNotFullOrder[UnityEngine.Random.Range(0, endConversationNotFullOrder.Length)] : successfulPurchase ? endConversationWell[UnityEngine.Random.Range(0, endConversationWell.Length)] : endConversationPoorly[UnityEngine.Random.Range(0, endConversationPoorly.Length)];
    DocumentsViewHost.instance.inspectionOverlay.CheckFinalOrder();
    // At tutorial step 2 or 6, the screen before the current step is closed.
    if (TutorialHub.Instance?.EventID == 2 || TutorialHub.Instance?.EventID == 6)
      TutorialHub.Instance.tutorialScreens[TutorialHub.Instance.EventID - 1].SetActive(false);

    // If the day is over, the new day starts 3 seconds after the closing line; otherwise the next
    // customer is called after 4 seconds.
    if (GameManager.instance.dayIsOver)
    {
      ShowView(3, GameManager.instance.StartNewDay);
    }
    else
    {
      ShowView(4, RequestNewCustomer);
    }
    CustomFeedController.Instance.GetComponentInChildren<AdController>().ShowBanner();
  }

  public void RequestNewCustomer()
  {
    // Uses the parity of the arrival count to alternate between two ships. ResetDialogue sets
    // currentShip again.
    allShips[currentShipID % 2].GetComponent<Animator>().SetTrigger("Enter");
    currentShipID++;
    currentShip = null;
  }

  private void GetOrderScripted(int id)
  {//Scripted orders for the first customers of the first day
    order.Clear();

    greetingString = GetGreeting();
    switch (id)
    {
      case 0:
        {//2x Atenetine -> fulfillable
          order.Add(new System.Tuple<Drug, int>(drugsList[0], 2));
          DocumentsViewHost.instance.hasPrescription = false;
          DocumentsViewHost.instance.hasID = false;
          break;
        }
      case 1:
        {//1x Flutulosin(strong pain killer)
          // Flutulosin is 18+. The ID belongs to someone about 20, and its expiry of 2 years plus
          // -2..9 months is always in the future, so the ID is valid.
          order.Add(new System.Tuple<Drug, int>(drugsList[3], 1));
          DocumentsViewHost.instance.hasPrescription = false;
          DocumentsViewHost.instance.hasID = true;
          DocumentsViewHost.instance.validId = true;
          DocumentsViewHost.instance.validPrescription = true;
          string usedName = UtililyFunctionsStatic.GenerateAName();
          DocumentsViewHost.instance.PrescriptionName.text = usedName;
          DocumentsViewHost.instance.IDName.text = usedName;

          DocumentsViewHost.instance.IDBirthDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, -20, UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-15, 15));
          DocumentsViewHost.instance.IDBirthDate.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.IDBirthDay);

          DocumentsViewHost.instance.IDExpirationDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, 2, UnityEngine.Random.Range(-2, 10), UnityEngine.Random.Range(-15, 15));
          DocumentsViewHost.instance.IDExpirationDate.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.IDExpirationDay);
          break;
        }
      case 2:
        {//2x Citalomorphine, 1x Escitalokast
          order.Add(new System.Tuple<Drug, int>(drugsList[1], 2));
          order.Add(new System.Tuple<Drug, int>(drugsList[2], 1));
          DocumentsViewHost.instance.hasPrescription = false;
          DocumentsViewHost.instance.hasID = true;
          DocumentsViewHost.instance.validId = false;
          DocumentsViewHost.instance.validPrescription = false;
          string usedName = UtililyFunctionsStatic.GenerateAName();
          DocumentsViewHost.instance.PrescriptionName.text = usedName;
          DocumentsViewHost.instance.IDName.text = usedName;

          DocumentsViewHost.instance.IDBirthDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, -20, UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-15, 15));
          DocumentsViewHost.instance.IDBirthDate.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.IDBirthDay);

          DocumentsViewHost.instance.IDExpirationDay = UtililyFunctionsStatic.AddYearsMonthsDays(currentDateTime, 2, UnityEngine.Random.Range(-2, 10), UnityEngine.Random.Range(-15, 15));
          DocumentsViewHost.instance.IDExpirationDate.text = UtililyFunctionsStatic.DateToString(DocumentsViewHost.instance.IDExpirationDay);
          break;
        }
      default:
        // Leaves the order empty, so UpdateScrollViewInformation below ends the visit at once.
        // GetOrder only passes 0 to 2.
        Debug.Log("not valid scripted ID");
        break;
    }
    // Runs the same display steps as the end of GetOrder, again setting EventID to 0 last.
    dialogueBox.text = greetingString;
    customerAvatar.GetComponent<AvatarCustomizor>().Randomize();
    ShowView(4, Action);
    UpdateScrollViewInformation();
    DocumentsViewHost.instance?.ResetViews();
    EventID = 0;
  }
}
