using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DestroySelf : MonoBehaviour
{
    public InfoPanelCtrl father;

    void Awake()
    {
        
    }


    void Start()
    {
        StartCoroutine(WaitAndDestroy());
    }


    IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(10);
        father.DeleteInfo(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
