/*
 * On the level-complete screen, Awake hides the gameplay objects, then timers show the stars at
 * 0.3 s, the first button at 0.5 s and the other buttons one every 0.3 s from 2.5 s. In one case
 * out of ten, the Rate object appears at 3 s.
 */
using UnityEngine;

public class OnLevelComplete : MonoBehaviour {

    public GameObject[] Btns,GamePlay,Stars;
    public GameObject Rate;
    private int count;

    void Awake()
    {
        int randAd = Random.Range(0,10);
        // Random.Range with ints excludes 10, so 5 is one of ten values.
        if (randAd == 5)
        {
            Invoke("showRate",3);
        }
        Invoke("Done", 0.5f);
        count = Btns.Length - 1;
        if (count>0)
        {
            Invoke("showBtn", 2.5f);
        }
        RemoveStuff();//Remove Game Play Stuff
        Invoke("ShowStars", 0.3f);//Show Stars   
    }

    void showRate()
    {
        if(Rate)
        {
            Rate.SetActive(true);
        }
    }

    void ShowStars()
    {
        if(Stars.Length>0)
        {
            foreach(GameObject star in Stars)
            {
                star.SetActive(true);
            }
        }   
    }

    void RemoveStuff()
    {
        //Remove each game objects
        foreach(GameObject obj in GamePlay)
        {
            obj.SetActive(false);
        }
    }

    void Done()
    {
        //Show Done button
        Btns[0].SetActive(true);
    }

    void showBtn()
    {
        // With 3 buttons, count starts at 2, which shows index 1 and then index 2.
        Btns[Btns.Length - count].SetActive(true);
        count--;
        if(count>0)
        {
            Invoke("showBtn", 0.3f);
        }
    }
}
