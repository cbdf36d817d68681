using UnityEngine;

/// <summary>
/// An avatar: its body shows the state, its emotion sprite the face.
/// </summary>
public class BaseAvatar : MonoBehaviour
{
    public enum Face
    {
        Chaos,
        Angry,
        Sweat,
        Questionmark,
        Love,
        dian
    }

    public enum Action
    {
        stand,
        run,
        jump,
        attack
    }

    public UISprite body;
    public UISprite emotion;
    protected string avatarName;

    /// <summary>
    /// Sets the body to the avatar's animation of that state.
    /// </summary>
    public Action changeState
    {
        set { body.spriteName = avatarName + "_" + value; }
    }
}

/// <summary>
/// An avatar of the cutscenes. Each move or talk runs over game time and calls its callback, which
/// may be null, when it ends.
/// </summary>
public class MovieAvatar : BaseAvatar
{
    const float screenEdge = 500;
    const float stoneSide = 50;
    const float jumpHeight = 60;
    public UILabel talk;

    public void show(string name)
    {
        avatarName = name;
        changeState = Action.stand;
        emotion.gameObject.SetActive(false);
        talk.gameObject.SetActive(false);
    }

    public void showEmotion(Face face)
    {
        emotion.gameObject.SetActive(true);
        emotion.spriteName = face.ToString();
    }

    /// <summary>
    /// Turns the body the other way count times, delay seconds apart.
    /// </summary>
    public void lookLeftAndRight(System.Action callback, int count, float delay)
    {
        if (count == 0)
        {
            finish(callback);
            return;
        }
        face(body.transform.localScale.x > 0);
        MovieUtils.delayCall(gameObject, delay, delegate()
        {
            lookLeftAndRight(callback, count - 1, delay);
        });
    }

    /// <summary>
    /// After delay, shows the text in the bubble on the avatar's right (or left) for seconds.
    /// </summary>
    public void showTalkMsg(string text, bool right, System.Action callback, float seconds, float delay)
    {
        MovieUtils.delayCall(gameObject, delay, delegate()
        {
            talk.text = text;
            talk.transform.localPosition = new Vector3(right ? 60 : -60, 100);
            talk.gameObject.SetActive(true);
            MovieUtils.delayCall(gameObject, seconds, delegate()
            {
                talk.gameObject.SetActive(false);
                finish(callback);
            });
        });
    }

    public void showOutScreen(bool left, float y, System.Action callback = null)
    {
        move(new Vector3(left ? -screenEdge : screenEdge, y), 1, Action.run, callback);
    }

    /// <summary>
    /// Runs in from the left (or right) edge of the screen to x, y over seconds.
    /// </summary>
    public void showEnterScreen(bool left, float x, float y, System.Action callback, float seconds)
    {
        transform.localPosition = new Vector3(left ? -screenEdge : screenEdge, y);
        move(new Vector3(x, y), seconds, Action.run, callback);
    }

    /// <summary>
    /// Runs up to the stone's left (or right) side.
    /// </summary>
    public void showMoveToStone(bool left, float y, System.Action callback)
    {
        move(new Vector3(left ? -stoneSide : stoneSide, y), 1, Action.run, callback);
    }

    /// <summary>
    /// After delay and wait, rises to fromY where it stands and, facing left (or right), jumps and
    /// falls to that spot moved by x, y and z.
    /// </summary>
    public void showMoveFallDown(float delay, bool left, float fromY, System.Action callback, float wait, float x, float y, float z)
    {
        MovieUtils.delayCall(gameObject, delay + wait, delegate()
        {
            Vector3 at = new Vector3(transform.localPosition.x, fromY, transform.localPosition.z);
            transform.localPosition = at;
            face(left);
            hop(at + new Vector3(x, y, z), callback);
        });
    }

    /// <summary>
    /// After delay, leaps out of the stone at fromY to a spot on its left (or right).
    /// </summary>
    public void jumpStone(float delay, bool left, float fromY, System.Action callback)
    {
        float x = Random.Range(stoneSide, screenEdge / 2);
        showMoveFallDown(delay, left, fromY, callback, 0, left ? -x : x, 0, 0);
    }

    /// <summary>
    /// Jumps from 'from' to 'to', both offsets from where the avatar stands.
    /// </summary>
    public void showJump(Vector2 from, Vector2 to)
    {
        Vector3 at = transform.localPosition;
        transform.localPosition = at + from;
        hop(at + to, null);
    }

    public void showAttack()
    {
        changeState = Action.attack;
        MovieUtils.delayCall(gameObject, 0.3f, delegate()
        {
            changeState = Action.stand;
        });
    }

    void face(bool left)
    {
        body.transform.localScale = new Vector3(left ? -1 : 1, 1, 1);
    }

    void hop(Vector3 to, System.Action callback)
    {
        Vector3 top = (transform.localPosition + to) * 0.5f + new Vector3(0, jumpHeight);
        move(top, 0.3f, Action.jump, delegate()
        {
            move(to, 0.3f, Action.jump, callback);
        });
    }

    void move(Vector3 to, float seconds, Action state, System.Action callback)
    {
        changeState = state;
        TweenPosition tween = MovieUtils.getComponent<TweenPosition>(gameObject);
        tween.duration = seconds;
        tween.from = transform.localPosition;
        tween.delay = 0;
        tween.to = to;
        tween.ResetToBeginning();
        tween.PlayForward();
        EventDelegate.Add(tween.onFinished, delegate()
        {
            changeState = Action.stand;
            finish(callback);
        }, true);
    }

    void finish(System.Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }
}
