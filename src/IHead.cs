using UnityEngine;
/// <summary>
/// Something shown over a soldier's head that follows its hit points and position.
/// </summary>
public interface IHead {
    void init(Soldier sol, Transform root);
    void refreshHP(float hp);
    void updatePos(Vector3 pos);
    void hide();
}
