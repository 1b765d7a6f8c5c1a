using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player comments of a hero on the hero screen. Likes and dislikes given since the last send
/// are collected in the static lists; SaveGameController.SendCommentData posts and clears them.
/// </summary>
public class CommentListController : MonoBehaviour
{
    public static List<int> _listLike = new List<int>();
    public static List<int> _listUnlike = new List<int>();
    public static List<int> _listDislike = new List<int>();
    public static List<int> _listUndislike = new List<int>();
    /// <summary>
    /// Comments liked or disliked since the last send, added to GameManager's lists once sent.
    /// </summary>
    public static List<int> _listLikeComment = new List<int>();
    public static List<int> _listDislikeComment = new List<int>();

    public string idHr;
    public SystemHeroController _systemHero;
    public GameObject hotComment, newComment;

    public void ChangeHero(int id)
    {
        idHr = id.ToString();
        OnclickHotComment();
    }

    public void OnclickHotComment()
    {
        hotComment.SetActive(true);
        newComment.SetActive(false);
    }

    public void OnclickLike(int idComment)
    {
        Toggle(idComment, GameManager._listLikeComment, _listLikeComment, _listLike, _listUnlike);
    }

    public void OnclickDislike(int idComment)
    {
        Toggle(idComment, GameManager._listDislikeComment, _listDislikeComment, _listDislike, _listUndislike);
    }

    /// <summary>
    /// Marks or unmarks a comment. A comment is marked when marked since the last send, or sent
    /// marked before and not unmarked since.
    /// </summary>
    private static void Toggle(int id, List<int> sent, List<int> session, List<int> add, List<int> remove)
    {
        if (add.Contains(id) || (sent.Contains(id) && !remove.Contains(id)))
        {
            session.Remove(id);
            if (!add.Remove(id))
            {
                remove.Add(id);
            }
        }
        else
        {
            session.Add(id);
            if (!remove.Remove(id))
            {
                add.Add(id);
            }
        }
    }

    public void OnclickBack()
    {
        SaveGameController.Instance.SendCommentData(transform);
        gameObject.SetActive(false);
        _systemHero.AfterReturn();
    }
}
