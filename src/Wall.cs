/*
 * Level wall element whose type sets its sprite, sorting order and physics material, and decides
 * what happens when the player touches it. Deadly walls and ghost walls kill the player, or in
 * endless mode trigger a power-up check instead. Bounce walls leave the rebound to the physics
 * material and then re-aim the player's skin. Horizontal and vertical walls snap the player 0.5
 * units off the wall and slide it along at a fixed speed. Ghost walls follow the slow-motion
 * events from Controls, and rotators spin forever with DOTween. ExecuteInEditMode makes Start run
 * in the editor as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;

[ExecuteInEditMode]
public class Wall : Element
{
    public bool rotator;
    public bool reverse_rotate;
    public bool hasPin;
    public bool precision_length;

    /// <summary>
    /// Slide speed in units per second, set on the player's velocity whenever it attaches to a
    /// horizontal or vertical wall.
    /// </summary>
    private float BLUE_WALL_SPEED = 17f;

    public SVGImporter.SVGAsset blue_circle_base;
    public SVGImporter.SVGAsset purple_circle_base;
    public SVGImporter.SVGAsset red_circle_base;

    public SpriteRenderer sr;
    public Sprite regular_sprite;
    public Sprite bounce_sprite;
    public Sprite deadly_sprite;
    public Sprite ghost_sprite;

    public PhysicsMaterial2D bounce_mat;
    public PhysicsMaterial2D reg_mat;

    public LayerMask ray_layer_mask;

    public float rotation_speed = 1f;

    public AudioClip bounceSFX;
    public AudioClip deathSFX;
    public AudioClip attachSFX;

    /// <summary>
    /// Sets the sprite width in Load. SliderLock draws it rounded up to a quarter unit plus 0.5.
    /// </summary>
    [Range(1, 50)]
    public float length;

    private BoxCollider2D bc2d;

    public enum WallType
    {
        HORIZONTAL,
        VERTICAL, 
        DEADLY,
        BOUNCE,
        GHOST
    }

    public WallType wall_type;

    /// <summary>
    /// DORotate adds ±360 degrees over rotation_speed seconds, uses a linear ease and loops forever
    /// (-1). rotation_speed is therefore seconds per full turn: 2 means one turn every two seconds.
    /// </summary>
    private void Start()
    {
        bc2d = GetComponent<BoxCollider2D>();
        if(wall_type == WallType.GHOST){
            Controls.enter_slomo += Hide;
            Controls.exit_slomo += Show;
        }

        if(rotator){
            if(reverse_rotate){
                transform.DORotate(new Vector3(0, 0, -360), rotation_speed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
            }
            else{
                transform.DORotate(new Vector3(0, 0, 360), rotation_speed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
            }
        }
    }

    /// <summary>
    /// Unsubscribes whatever the wall type, since removing a handler that was never added does
    /// nothing in C#.
    /// </summary>
    private void OnDestroy(){
        Controls.enter_slomo -= Hide;
        Controls.exit_slomo -= Show;
    }

    public override void Load(){
        base.Load();
        sr.size = new Vector2(length, 0.5f);
    }

    /// <summary>
    /// Fetches the renderer itself, so it works even when sr is unset. Example: length 3.1 gives
    /// Ceiling(12.4) = 13, and 13 / 4 = 3.25, so the width is 3.75.
    /// </summary>
    public void SliderLock()
    {
        sr = GetComponent<SpriteRenderer>();

        float newVal = (float)Math.Ceiling(length * 4) / 4;

        sr.size = new Vector2(newVal + 0.5f, 0.5f);
    }

    /// <summary>
    /// Show and Hide use bc2d, which is assigned in Start, so they need Start to have run. Hiding
    /// disables the collider so the player passes through, and fades the wall to 20% alpha over
    /// 0.05 s.
    /// </summary>
    public void Show(){
        bc2d.enabled = true;
        sr.DOFade(1f, 0.05f);
    }

    public void Hide(){
        bc2d.enabled = false;
        sr.DOFade(0.2f, 0.05f);
    }

    /// <summary>
    /// Turns the wall 45 degrees and retypes only horizontal and vertical walls. lz subtracts 1
    /// after the modulo, so 0° gives -1 and 180° gives 179, and both become HORIZONTAL. Angles such
    /// as 45°, 90° or 135° become VERTICAL. A z of 359.6 rounds to 360, and 360 % 360 = 0 gives -1,
    /// so it counts as horizontal.
    /// </summary>
    public void Rotate(){
        transform.Rotate(new Vector3(0, 0, 1), 45);
        float lz = Mathf.Round(transform.localRotation.eulerAngles.z) % 360 - 1;

        if(GetComponent<Wall>().wall_type == WallType.HORIZONTAL || GetComponent<Wall>().wall_type == WallType.VERTICAL){
            if(Mathf.Approximately(lz, -1) || Mathf.Approximately(lz, 179)){
                GetComponent<Wall>().wall_type = WallType.HORIZONTAL;
            }
            else{
                GetComponent<Wall>().wall_type = WallType.VERTICAL;
            }
        }
    }

    /// <summary>
    /// Needs a Rigidbody2D on the object. The rotator check runs last, so a spinning wall always
    /// draws at order 7 whatever its type.
    /// </summary>
    public void SetType(){
        if(wall_type == WallType.DEADLY){
            sr.sprite = deadly_sprite;
            sr.sortingOrder = 0;
            GetComponent<Rigidbody2D>().sharedMaterial = reg_mat;
        }
        if(wall_type == WallType.HORIZONTAL || wall_type == WallType.VERTICAL) {
            sr.sprite = regular_sprite;
            sr.sortingOrder = 5;
            GetComponent<Rigidbody2D>().sharedMaterial = reg_mat;
        }
        if (wall_type == WallType.BOUNCE) {
            sr.sprite = bounce_sprite;
            sr.sortingOrder = 2;
            GetComponent<Rigidbody2D>().sharedMaterial = bounce_mat;
        }
        if(wall_type == WallType.GHOST){
            sr.sprite = ghost_sprite;
            sr.sortingOrder = -1;
            GetComponent<Rigidbody2D>().sharedMaterial = reg_mat;
        }
        if(rotator){
            sr.sortingOrder = 7;
        }
    }

    /// <summary>
    /// Checks run in a fixed order, each ending in a return. Deadly and ghost walls come first,
    /// where ghost walls act only while the player is not dead. Bounce walls come next, and
    /// attaching is tried last and only when the player is not waiting to fire.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.GetComponent<Player>() != null)
        {
            if (wall_type == WallType.DEADLY || (wall_type == WallType.GHOST && !Player.p.dead))
            {
                if(Controller.c.current_level.difficulty == Difficulty.ENDLESS){
                    print("chck powers WALL");

                    Player.p.CheckPowerups(other.transform.position);
                    return;
                }
                else{
                    CustomCamera.cc.CameraShake(0.1f);
                    Player.p.KillPlayer(other.transform.position);
                    ScoreController.sc.GoalFailed();
                    return;
                }

            }

            if(wall_type == WallType.BOUNCE){
                // The contact point is passed along, but the skin is re-aimed from the velocity
                // read after a short real-time wait, not at the moment of contact.
                Vector3 point = other.contacts[0].point;
                StartCoroutine(AdjustAngle(point));
                SoundFXController.s.PlaySound(bounceSFX);
                return;
            }

            if (!Player.p.waiting_to_fire)
            {
                // Snaps the player 0.5 units above or below the wall, depending on which side it
                // is on. Zero relativeVelocity.x makes a 0.5-unit raycast to the right decide the
                // direction: a hit slides the player left and no hit slides it right. Otherwise
                // the sign picks the direction, with positive giving +17 and skin -90, and
                // negative giving -17 and skin 90.
                if (wall_type == WallType.HORIZONTAL) {
                    SoundFXController.s.PlaySound(attachSFX);

                    if (Player.p.transform.position.y > transform.position.y) {
                        Player.p.transform.position = new Vector2(Player.p.transform.position.x, transform.position.y + 0.5f);
                        Player.p.current_state = Player.State.SLIDING_ABOVE_HORIZONTAL;
                    }
                    else{
                        Player.p.transform.position = new Vector2(Player.p.transform.position.x, transform.position.y - 0.5f);
                        Player.p.current_state = Player.State.SLIDING_BELOW_HORIZONTAL;
                    }
                    Instantiate(Player.p.collisionFX, other.contacts[0].point, Quaternion.identity);
                    CustomCamera.cc.CameraShake(0.05f);
                    if(other.relativeVelocity.x == 0){
                        if(Physics2D.Raycast(Player.p.transform.position, Vector2.right, 0.5f, ray_layer_mask).collider){
                            Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED * -1, 0);
                            Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 90);
                        }
                        else{
                            Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED, 0);
                            Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, -90);
                        }
                        

                    }
                    else if (other.relativeVelocity.x > 0)
                    {
                        Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED, 0);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, -90);
                    }
                    else
                    {
                        Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED * -1, 0);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 90);
                    }
                }

                // Mirrors the horizontal case on the y axis. A raycast upward decides when
                // relativeVelocity.y is zero. Moving up sets the skin to 0 degrees and moving down
                // sets it to 180.
                if (wall_type == WallType.VERTICAL) {
                    SoundFXController.s.PlaySound(attachSFX);

                    if (Player.p.transform.position.x > transform.position.x) {
                        Player.p.current_state = Player.State.SLIDING_RIGHT_VERTICAL;
                        Player.p.transform.position = new Vector2(transform.position.x + 0.5f, Player.p.transform.position.y);
                    }
                    else {
                        Player.p.current_state = Player.State.SLIDING_LEFT_VERTICAL;
                        Player.p.transform.position = new Vector2(transform.position.x - 0.5f, Player.p.transform.position.y);
                    }
                    Instantiate(Player.p.collisionFX, other.contacts[0].point, Quaternion.identity);
                    CustomCamera.cc.CameraShake(0.05f);
                    if(other.relativeVelocity.y == 0){
                        if(Physics2D.Raycast(Player.p.transform.position, Vector2.up, 0.5f, ray_layer_mask).collider){
                            Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED * -1);
                            Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 180);
                        }
                        else{
                            Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED);
                            Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                    }
                    else if (other.relativeVelocity.y > 0)
                    {
                        Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    else
                    {
                        Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED * -1);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 180);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Repeats the horizontal and vertical attach for each physics step of contact while the player
    /// is in MOVING state, without the waiting_to_fire check used on enter. Setting a sliding state
    /// stops the repeat. Deadly, bounce and ghost walls do nothing here.
    /// </summary>
    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.GetComponent<Player>() && Player.p.current_state == Player.State.MOVING){
            if (wall_type == WallType.HORIZONTAL) {
                SoundFXController.s.PlaySound(attachSFX);
                if (Player.p.transform.position.y > transform.position.y) {
                    Player.p.transform.position = new Vector2(Player.p.transform.position.x, transform.position.y + 0.5f);
                    Player.p.current_state = Player.State.SLIDING_ABOVE_HORIZONTAL;
                }
                else{
                    Player.p.transform.position = new Vector2(Player.p.transform.position.x, transform.position.y - 0.5f);
                    Player.p.current_state = Player.State.SLIDING_BELOW_HORIZONTAL;
                }

                Instantiate(Player.p.collisionFX, other.contacts[0].point, Quaternion.identity);
                CustomCamera.cc.CameraShake(0.05f);
                if(other.relativeVelocity.x == 0){
                    if(Physics2D.Raycast(Player.p.transform.position, Vector2.right, 0.5f, ray_layer_mask).collider){
                        Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED * -1, 0);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 90);
                    }
                    else{
                        Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED, 0);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, -90);
                    }
                    

                }
                else if (other.relativeVelocity.x > 0)
                {
                    Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED, 0);
                    Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, -90);
                }
                else
                {
                    Player.p.rb2d.velocity = new Vector2(BLUE_WALL_SPEED * -1, 0);
                    Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 90);
                }
            }

            if (wall_type == WallType.VERTICAL) {
                SoundFXController.s.PlaySound(attachSFX);
                if (Player.p.transform.position.x > transform.position.x) {
                    Player.p.current_state = Player.State.SLIDING_RIGHT_VERTICAL;
                    Player.p.transform.position = new Vector2(transform.position.x + 0.5f, Player.p.transform.position.y);
                }
                else {
                    Player.p.current_state = Player.State.SLIDING_LEFT_VERTICAL;
                    Player.p.transform.position = new Vector2(transform.position.x - 0.5f, Player.p.transform.position.y);
                }
                Instantiate(Player.p.collisionFX, other.contacts[0].point, Quaternion.identity);
                CustomCamera.cc.CameraShake(0.05f);
                if(other.relativeVelocity.y == 0){
                    if(Physics2D.Raycast(Player.p.transform.position, Vector2.up, 0.5f, ray_layer_mask).collider){
                        Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED * -1);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 180);
                    }
                    else{
                        Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED);
                        Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
                else if (other.relativeVelocity.y > 0)
                {
                    Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED);
                    Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else
                {
                    Player.p.rb2d.velocity = new Vector2(0, BLUE_WALL_SPEED * -1);
                    Player.p.skin_r.transform.rotation = Quaternion.Euler(0, 0, 180);
                }
            }
        }

    }

    /// <summary>
    /// Atan2 gives the velocity's angle from +x, and subtracting 90 matches the skin rotations used
    /// for sliding. Example: velocity (0, 17) gives 90 and skin 0, while (17, 0) gives 0 and skin
    /// -90.
    /// </summary>
    public IEnumerator AdjustAngle(Vector3 col_pos){
        yield return new WaitForSecondsRealtime(0.01f);
        Vector3 moveDirection = Player.p.rb2d.velocity;
        float angle = Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;
        Player.p.skin_r.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle - 90f));
    }
}
