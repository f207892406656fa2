/*
 * Plays Level1 or Level2 through the Play helpers with input set by hand, then checks the player's
 * moves. These are walking, jumping, the crowbar hit on the vent grille, crouching and crawling
 * through the ventilation shaft, and the survival of gained moves across a scene change. Positions
 * and cells are built from Scenes.grille, the grille's column in the ventilation tilemap. Held
 * axes and keys stay set until a test changes them. StepUntil stops once its condition holds or
 * after 200 steps, leaving the asserts to catch a miss.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// The tilemap is looked up on each use, so after a scene load it is the new scene's.
    /// NameToLayer also registers the layer name on its first call.
    /// </summary>
    static Tilemap Vents => Object.FindObjectsOfType<Tilemap>().First(tilemap => tilemap.gameObject.layer == LayerMask.NameToLayer("Ventilation"));

    /// <summary>
    /// PlayerSound's crowbar and vent sources, then WalkingSound's.
    /// </summary>
    static AudioSource Source(int index) => Object.FindObjectsOfType<AudioSource>()[index];

    [Fact]
    public void WalkingSpeedsUpCappedFacesTheWayAndSoundsOnlyOnTheGround()
    {
        PlayerController player = Play.Level();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", 1);
        Engine.Step(10);
        // After 10 steps of full right input the speed lies between 2 and 5 and the animator's
        // speed float matches it. The sprite is unflipped and the walking sound, source 2, is
        // playing.
        Assert.InRange(body.velocity.x, 2f, 5f);
        Assert.Equal(body.velocity.x, player.GetComponent<Animator>().GetFloat("speed"));
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(Source(2).isPlaying);

        // A speed of 8 is cut back to the cap of 5 in a single step.
        body.velocity = new Vector2(8, 0);
        Engine.Step();
        Assert.Equal(5f, body.velocity.x);

        // Placed at height 4 the player is in the air, so within two steps the walking sound
        // stops.
        Play.Place(player, 3, 4);
        Engine.Step(2);
        Assert.False(Source(2).isPlaying);

        Input.SetAxis("Horizontal", -1);
        // Forty steps of left input are enough to reverse the velocity and flip the sprite.
        Engine.Step(40);
        Assert.True(body.velocity.x < 0);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void JumpTriggersOncePerHalfSecondOnlyOnTheGroundAndLandsBack()
    {
        PlayerController player = Play.Level();
        Animator animator = player.GetComponent<Animator>();
        Input.SetAxis("Jump", 1);
        // frames starts at 1 and rises after each step, so 25 to 27 means the trigger appears
        // after 24 to 26 steps of held jump.
        int frames = 1;
        for (; !animator.GetBool("jump"); frames++)
        {
            Engine.Step();
        }
        Assert.InRange(frames, 25, 27);
        animator.ResetTrigger("jump");
        // With jump still held, 20 more steps set no new trigger.
        Engine.Step(20);
        Assert.False(animator.GetBool("jump"));

        // A direct jump lifts the player above y 2 within 40 steps, and the held input sets no
        // trigger while airborne. Once the input is released, 60 steps bring the player back to
        // the ground at y 0.8.
        player.Jump();
        Engine.Step(40);
        Assert.True(player.transform.position.y > 2);
        Assert.False(animator.GetBool("jump"));
        Input.SetAxis("Jump", 0);
        Engine.Step(60);
        Assert.Equal(0.8f, player.transform.position.y, 0.01f);
    }

    [Fact]
    public void CrowbarBreaksTheGrilleOnTheMouseSideOnlyOnTheGround()
    {
        PlayerController player = Play.Level();
        Play.Touch("Crowbar");
        Engine.Step();
        Assert.Contains(GameSettings.Moves, move => move is HitMove);
        Assert.Null(Play.Find<PickUp>("Crowbar"));

        // Placed 1 right of the grille at y 3 the player is airborne. A click on the grille's side
        // therefore neither plays the crowbar sound nor removes the grille tile.
        Play.Place(player, Scenes.grille + 1, 3);
        Play.Place(Camera.main, Scenes.grille + 1, 0);
        Input.Click(new Vector3(100, 300, 0));
        Engine.Step();
        Assert.False(Source(0).isPlaying);
        Assert.NotNull(Vents.GetTile<Tile>(new Vector3Int(Scenes.grille, 0, 0)));

        // After 60 steps the player has landed. A click at screen x 700, on the side away from the
        // grille, plays the crowbar sound but not the vent sound.
        Engine.Step(60);
        Input.Click(new Vector3(700, 300, 0));
        Engine.Step();
        Assert.True(Source(0).isPlaying);
        Assert.False(Source(1).isPlaying);

        // The camera is put back so the click at x 100 again falls on the grille's side. This time
        // both grille cells, rows 0 and 1, are cleared and the vent sound plays.
        Play.Place(Camera.main, Scenes.grille + 1, 0);
        Input.Click(new Vector3(100, 300, 0));
        Engine.Step();
        Assert.Null(Vents.GetTile<Tile>(new Vector3Int(Scenes.grille, 0, 0)));
        Assert.Null(Vents.GetTile<Tile>(new Vector3Int(Scenes.grille, 1, 0)));
        Assert.True(Source(1).isPlaying);
    }

    static Vector3Int Cell(PlayerController player) => Vents.WorldToCell(player.transform.position);

    static void StepUntil(System.Func<bool> done)
    {
        // Steps at most 200 times and returns without failing if the condition never holds.
        for (int frame = 0; frame < 200 && !done(); frame++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// With the grille gone, the crouched player crawls right into the shaft's first cell.
    /// </summary>
    static PlayerController IntoShaft()
    {
        // Clears both grille cells directly instead of using the crowbar. It then puts the player
        // half a unit left of the grille at ground height and crouches for 20 steps before walking
        // right. Entering the shaft shows as the player's layer leaving 0, the Default layer.
        PlayerController player = Play.Level();
        Play.Touch("Crawl");
        Vents.SetTile(new Vector3Int(Scenes.grille, 0, 0), null);
        Vents.SetTile(new Vector3Int(Scenes.grille, 1, 0), null);
        Play.Place(player, Scenes.grille - 0.5f, 0.8f);
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Step(20);
        Input.SetAxis("Horizontal", 1);
        StepUntil(() => player.gameObject.layer != 0);
        return player;
    }

    [Fact]
    public void CrouchingShrinksTheColliderAndCrawls()
    {
        PlayerController player = Play.Level();
        Play.Touch("Crawl");
        Assert.Contains(GameSettings.Moves, move => move is CrawlMove);
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Step(20);
        Assert.True(player.GetComponent<Animator>().GetBool("isCrouching"));
        // Crouching shrinks the box to 1.75 by 0.65.
        Assert.Equal(new Vector2(1.75f, 0.65f), player.GetComponent<BoxCollider2D>().size);

        float x = player.transform.position.x;
        Input.SetAxis("Horizontal", 1);
        Engine.Step();
        // One step of right input while crouched must move the player at least crouchSpeed times
        // the step time.
        Assert.True(player.transform.position.x - x >= player.crouchSpeed * Time.deltaTime);
    }

    [Fact]
    public void StandingUpWaitsForRoomUnderALowCeiling()
    {
        PlayerController player = Play.Level();
        Play.Touch("Crawl");
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Step(20);
        // A 3 by 1 Terrain box centred at y 1.3, over the player's x, leaves no room to stand.
        GameObject ceiling = new GameObject("Ceiling") { layer = LayerMask.NameToLayer("Terrain") };
        ceiling.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
        ceiling.transform.position = new Vector3(player.transform.position.x, 1.3f, 0);
        Input.SetKey(KeyCode.LeftShift, false);
        // Releasing shift under the box keeps the crouch for 40 steps. Two steps after the box is
        // destroyed, the player stands.
        Engine.Step(40);
        Assert.True(player.GetComponent<Animator>().GetBool("isCrouching"));

        Object.Destroy(ceiling);
        Engine.Step(2);
        Assert.False(player.GetComponent<Animator>().GetBool("isCrouching"));
    }

    [Fact]
    public void CrawlingThroughTheShaftFollowsTheCellNamesAndLeavesRestored()
    {
        PlayerController player = IntoShaft();
        // Inside the shaft the player sits in the cell right of the grille, scaled to 0.9 in x,
        // and out of physics, with the body not simulated and the collider off.
        Assert.Equal(new Vector3Int(Scenes.grille + 1, 0, 0), Cell(player));
        Assert.Equal(0.9f, player.transform.localScale.x);
        Assert.False(player.GetComponent<Rigidbody2D>().simulated);
        Assert.False(player.GetComponent<BoxCollider2D>().enabled);

        // The sprite is hidden one step after the player reaches grille + 2 and shown again one
        // step after grille + 3. There, 30 more steps of right input move the player no further.
        StepUntil(() => Cell(player).x == Scenes.grille + 2);
        Engine.Step();
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        StepUntil(() => Cell(player).x == Scenes.grille + 3);
        Engine.Step();
        Assert.True(player.GetComponent<SpriteRenderer>().enabled);
        Engine.Step(30);
        Assert.Equal(new Vector3Int(Scenes.grille + 3, 0, 0), Cell(player));

        Input.SetAxis("Horizontal", 0);
        // Up input moves the player one cell up within 60 steps. Right input then leads out at
        // grille + 6, row 1, where layer 0, scale 1, physics and the collider all return.
        Input.SetAxis("Vertical", 1);
        Engine.Step(60);
        Assert.Equal(new Vector3Int(Scenes.grille + 3, 1, 0), Cell(player));

        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        StepUntil(() => player.gameObject.layer == 0);
        Assert.Equal(new Vector3Int(Scenes.grille + 6, 1, 0), Cell(player));
        Assert.Equal(1f, player.transform.localScale.x);
        Assert.True(player.GetComponent<Rigidbody2D>().simulated);
        Assert.True(player.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void InsideTheShaftAStepIntoAnEntranceCellIsRefused()
    {
        PlayerController player = IntoShaft();
        // Marking the cell ahead as a VentEntrance stops the crawl, so after 40 steps of right
        // input the player is still at grille + 1.
        Scenes.SetTile(Vents, Scenes.grille + 2, 0, "VentEntrance");
        Engine.Step(40);
        Assert.Equal(new Vector3Int(Scenes.grille + 1, 0, 0), Cell(player));
    }

    [Fact]
    public void AbilitiesStayAcrossScenesAndFindEachScenesTilemap()
    {
        PlayerController player = Play.Level();
        // A new game starts with walking and jumping only. The crowbar taken in Level1 is still in
        // the move list after Level2 loads.
        Assert.Equal(new[] { typeof(HorizontalMove), typeof(JumpMove) }, GameSettings.Moves.Select(move => move.GetType()));
        Play.Touch("Crowbar");
        SceneManager.LoadScene("Level2");
        Engine.Step(2);
        Assert.Contains(GameSettings.Moves, move => move is HitMove);

        // At grille - 1 on the ground, a click at x 700 falls on the grille's side and clears it
        // in Level2's own tilemap.
        Play.Place(Object.FindObjectOfType<PlayerController>(), Scenes.grille - 1, 0.8f);
        Play.Place(Camera.main, Scenes.grille - 1, 0);
        Input.Click(new Vector3(700, 300, 0));
        Engine.Step();
        Assert.Null(Vents.GetTile<Tile>(new Vector3Int(Scenes.grille, 0, 0)));

        // With its type cast from 2, touching the pickup must throw NotImplementedException out of
        // the step inside Touch.
        Play.Find<MovePickUp>("Crowbar").type = (MovePickUp.MoveType)2;
        Assert.Throws<System.NotImplementedException>(() => Play.Touch("Crowbar"));
    }
}
