/*
 * Drives an Animator through a timed loop: flameUp triggers "flameOn" and waits flameTime, then
 * idle triggers "idleOn" and waits flameIdle, each coroutine starting the other; alwaysOn repeats
 * flames and stop holds it idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireControl : Flamethrower {
    public float flameTime = 2f;
    public float flameIdle = 2f;
    public bool alwaysOn;
    public bool pauseFirst;
    /// <summary>
    /// Stays nonzero after the first delay, so pauseFirst waits only once per instance, even across
    /// re-enables.
    /// </summary>
    private int first = 0;
    public bool stop;
    
    private Animator anim;
    void Awake(){
        anim = GetComponent<Animator>();
    }
    void OnEnable(){
        StartCoroutine("flameUp");
    }
    void OnDisable(){
    }
    IEnumerator flameUp(){
        if(!stop){
            if(pauseFirst && first == 0){
                yield return new WaitForSeconds(flameTime);
                first++;
            }
            anim.SetTrigger("flameOn");
            yield return new WaitForSeconds(flameTime);
            if(!alwaysOn || stop){
                StartCoroutine("idle");
            }else{
                StartCoroutine("flameUp");
            }
        }else{
            StartCoroutine("idle");
        }
    }

    IEnumerator idle(){
        anim.SetTrigger("idleOn");
        yield return new WaitForSeconds(flameIdle);
        if(!stop){
            StartCoroutine("flameUp");
        }else{
            // While stop is set, idle re-checks it every flameIdle seconds.
            StartCoroutine("idle");
        }
    }
}
