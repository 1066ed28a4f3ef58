/*
 * Rolls a random look for a layered UI avatar by swapping the sprites on its body-part images, and
 * copies the face and haircut onto a second pair of images. It rolls again whenever the new roll
 * matches the previous one stored in last.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AvatarCustomizor : MonoBehaviour
{
  [SerializeField] private Image leg1;
  [SerializeField] private Image leg2;
  [SerializeField] private Image facialExpression;
  [SerializeField] private Image haircut;
  [SerializeField] private Image IDFacialExpression;
  [SerializeField] private Image IDHaircut;
  [SerializeField] private Image frontHand;
  [SerializeField] private Image backHand;
  [SerializeField] private Image body;
  [SerializeField] private Sprite[] legs;
  [SerializeField] private Sprite[] bodies;
  [SerializeField] private Sprite[] handsBack;
  [SerializeField] private Sprite[] handsFront;
  [SerializeField] private Sprite[] facialExpressions;
  [SerializeField] private Sprite[] haircuts;
  [SerializeField] private bool keepHandsSameAsBody = true;
  [SerializeField] private bool keepLegsSameAsBody = true;

  /// <summary>
  /// Space-separated key of the indices from the previous Randomize call; it is written only after
  /// a roll passes the repeat check.
  /// </summary>
  private string last = string.Empty;

  [ContextMenu("Randomize")]
  public void Randomize()
  {
    int min = 0;
    int max = bodies.Length;
    // The integer overload of Random.Range excludes max, so each index falls in 0..Length-1. An
    // empty array gives 0, and the indexing below then throws.
    int ID = UnityEngine.Random.Range(min, max);
    int LegID = UnityEngine.Random.Range(min, legs.Length);
    int handID = UnityEngine.Random.Range(min, handsFront.Length);
    int haircutID = UnityEngine.Random.Range(min, haircuts.Length);
    int facialExpressionID = UnityEngine.Random.Range(min, facialExpressions.Length);

    body.sprite = bodies[ID];
    // With keepLegsSameAsBody, the body index also picks the legs, so legs needs at least as many
    // sprites as bodies. Both leg images always get the same sprite.
    leg1.sprite = leg2.sprite = legs[keepLegsSameAsBody ? ID : LegID];
    // With keepHandsSameAsBody, both hands use the body index; otherwise both use handID, which is
    // drawn from handsFront, so handsBack needs at least as many entries as handsFront.
    frontHand.sprite = handsFront[keepHandsSameAsBody ? ID : handID];
    backHand.sprite = handsBack[keepHandsSameAsBody ? ID : handID];
    facialExpression.sprite = facialExpressions[facialExpressionID];
    haircut.sprite = haircuts[haircutID];
    // The ID images reuse the face and haircut indices, so the ID picture matches the avatar.
    IDFacialExpression.sprite = facialExpressions[facialExpressionID];
    IDHaircut.sprite = haircuts[haircutID];
    // Each colour channel is drawn from 0 to 1 and alpha stays 1. Both haircut images get the same
    // tint.
    Color col = new Color(Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f));
    haircut.color = col;
    IDHaircut.color = col;

    // The key is built from every rolled index, so a repeat of the previous look re-rolls
    // recursively, unless one-element arrays leave no other look.
    if (last.Equals(ID + " " + LegID + " " + handID + " " + haircutID + " " + facialExpressionID) && bodies.Length * legs.Length * handsFront.Length * haircuts.Length * facialExpressions.Length > 1)
    {
      Randomize();
      return;
    }
    last = ID + " " + LegID + " " + handID + " " + haircutID + " " + facialExpressionID;
  }
}
