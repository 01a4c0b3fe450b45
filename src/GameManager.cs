/*
 * Deals cards to the rest of the game. At start the index of each deck is set to -1 and the first
 * contextual card is sent. Each NextCard call then sends a random card from the main collection,
 * unless GameOver or Win has been flagged, in which case the matching scene is loaded instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField] private CardCollection collection;
    [SerializeField] private CardCollection contextualCollection;
    [SerializeField] private int currentCardIndex;
    [SerializeField] private int currentContextualCardIndex;
    [SerializeField] private CardEvent nextCard;

    private bool isGameOver;
    private bool isGameWin;
    private System.Random rnd;

    void Start()
    {
        this.isGameOver = false;
        this.isGameWin = false;
        this.ResetDeck();
        this.ResetContextualDeck();
        this.NextContextualCard();
        this.rnd = new System.Random();
        
    }

    void ResetDeck() => this.currentCardIndex = -1;
    void ResetContextualDeck() => this.currentContextualCardIndex = -1;
    public void NextContextualCard()
    {
        // The index starts at -1, so the first call sends card 0. It never wraps, and it runs past
        // the last contextual card if called too often.
        this.currentContextualCardIndex++;
        nextCard.Invoke(this.contextualCollection.cards[this.currentContextualCardIndex]);
    }

    public void NextCard()
    {
        // Game over is checked before win, so if both are flagged the GameOver scene is loaded.
        if (isGameOver)
        {
            this.NextScene("GameOver");
            return;
        }
        if (isGameWin)
        {
            this.NextScene("Win");
            return;
        }
        // The upper bound of Random.Next is exclusive, which gives an index from 0 to Count-1. The
        // same card can be dealt twice in a row.
        currentCardIndex = rnd.Next(0, this.collection.cards.Count());
        nextCard.Invoke(this.collection.cards[this.currentCardIndex]);
    }

    public void GameOver() => this.isGameOver = true;
    public void Win() => this.isGameWin = true;

    private void NextScene(String sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
    
}
