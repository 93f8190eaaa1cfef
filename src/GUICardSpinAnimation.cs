/*
 * Places the active card transforms on a horizontal circle and turns it every frame from the
 * public angularSpeed and radius. SpeedAnimation and RadiusAnimation drive the circle by writing
 * those fields over time. SetCards fills the card icons in order and hides the spare ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardSpinAnimation : MonoBehaviour 
{
	public Transform[] cards;
    public float angularSpeed;
    public float radius;

    private float ang;
    private IEnumerable<GUICardListItem> cardIcons;
    private bool started;
    
    protected void Start()
    {
        if(started) return;
        started = true;
        // This is a deferred LINQ query, so the icon components are looked up again each time it
        // is enumerated.
        this.cardIcons = from x in this.cards
            select x.gameObject.GetComponentEx<GUICardListItem>(ErrorBehaviour.LogError);
    }

	protected void Update()
    {
		var cards = (from t in this.cards
			         where t.gameObject.activeInHierarchy
			         select t)
            .ToArray();
		ang += angularSpeed * Time.deltaTime;
        for(int i = 0; i < cards.Length; ++i)
        {
			// With 4 active cards they sit 2π/4, a quarter turn, apart. At drawAng 0 a card is at
			// (0, 0, radius), and its yaw of 180 degrees faces the centre.
			float drawAng = ang + Global.TwoPI * i / cards.Length;
			cards[i].localPosition = new Vector3(
				Mathf.Sin(drawAng) * radius, 
				0,
				Mathf.Cos(drawAng) * radius);
			cards[i].localRotation = Quaternion.Euler(0, 180 + drawAng * 180 / Mathf.PI, 0);
        }
    }

	public void SetCards(IEnumerable<DataCard> c)
    {
        Start();
		var it = c.GetEnumerator();
        var b = it.MoveNext();
		// With 5 icons and 3 cards, the first three are shown and the last two hidden. Cards
		// beyond the icon count are ignored.
		foreach(var icon in cardIcons)
        {
            if(b)
            {
                icon.gameObject.SetActive(true);
				icon.SetIcon(it.Current.ToDisplayIconEx(null, null, false, false, 0));
                b = it.MoveNext();
            }
            else
            {
                icon.gameObject.SetActive(false);
            }
        }
    }

    public IEnumerator SpeedAnimation(float angSpeedFrom, float angSpeedTo, float duration)
    {
        float time = Time.time;
        // Ends just before the duration runs out; the target value is then set exactly after the
        // loop.
        while(Time.time - time < duration)
        {
            angularSpeed = Mathf.Lerp(angSpeedFrom, angSpeedTo, (Time.time - time) / duration);
			yield return null;
        }
        angularSpeed = angSpeedTo;
    }

    public IEnumerator RadiusAnimation(float radFrom, float radTo, float duration)
    {
        float time = Time.time;
        while(Time.time - time < duration)
        {
            radius = Mathf.Lerp(radFrom, radTo, (Time.time - time) / duration);
            yield return null;
        }
    }
}
