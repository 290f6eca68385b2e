// The host's part in the tower: the physics engine's collisions (none are detected by the engine stand-in)
// and the player's finger. No game rule is written here.
using System.Linq;
using UnityEngine;

public static class TowerHost {
    const float BallRadius = 0.25f, TriggerDistance = 0.6f;
    /// <summary>The block prefab's gap (its two missing slots) is centred at this angle.</summary>
    const float GapAngle = 292.5f;

    public static void Install() => Host.physics = Step;

    /// <summary>Sends the ball's trigger for a crystal it reaches, and its collision with the part it lands on.</summary>
    static void Step() {
        var game = HelixGame.Instance;
        var ball = game.ball;
        if (!ball || ball.rb.isKinematic) return;
        var pos = ball.transform.position;
        foreach (var c in Object.FindObjectsOfType<Collider>())
            if (c.isTrigger && c.enabled && (c.transform.position - pos).magnitude < TriggerDistance) ball.SendMessage("OnTriggerEnter", c);
        if (ball.rb.velocity.y >= 0) return;
        float bottom = pos.y - BallRadius, before = bottom - ball.rb.velocity.y * Time.deltaTime;
        foreach (var block in game.blocks.ToArray()) {
            float top = block.transform.position.y;
            var part = PartUnderBall(block);
            if (bottom <= top && before > top && part != null) {
                ball.transform.position = new Vector3(pos.x, top + BallRadius, pos.z);
                ball.SendMessage("OnCollisionEnter", new Collision(part.mc));
                return;
            }
        }
    }

    /// <summary>The part of the block under the ball, which sits at angle 180 around the tower; on the seam of two parts, either.</summary>
    public static HelixPart PartUnderBall(HelixBlock block) =>
        block.partsInBlock.FirstOrDefault(p => p.mc.enabled && Mathf.Abs(Mathf.DeltaAngle(p.transform.rotation.eulerAngles.y, 180f)) < 23f);

    /// <summary>The next block below the ball.</summary>
    public static HelixBlock NextBlock() {
        var game = HelixGame.Instance;
        return game.blocks.FirstOrDefault(b => b.transform.position.y < game.ball.transform.position.y - BallRadius + 0.01f);
    }

    static float fingerX;

    /// <summary>
    /// One finger drags across the screen to turn the tower so that the ball falls on the part (null: the
    /// gap) of the next block.
    /// </summary>
    public static void Steer(HelixPart target, float dt = 1f / 30f) {
        var game = HelixGame.Instance;
        var block = NextBlock();
        if (block == null) { Input.touches = new Touch[0]; return; }
        float angle = target != null ? target.transform.rotation.eulerAngles.y : block.transform.rotation.eulerAngles.y + GapAngle;
        float dx = Mathf.DeltaAngle(angle, 180f) / (game.rotateSpeed * dt) * Screen.width;
        // Just above the block, the finger keeps still unless the ball is over a death part it was not aimed at.
        var ball = game.ball.transform.position;
        var under = PartUnderBall(block);
        if (ball.y - BallRadius - block.transform.position.y < -game.ball.rb.velocity.y * dt * 2 + 0.05f && (under == null || !under.isDeath || under == target)) dx = 0;
        if (Input.touches.Length == 0) {
            fingerX = Screen.width / 2f;
            Input.touches = new Touch[1];
        } else if (fingerX + dx < 1 || fingerX + dx > Screen.width - 1 || dx == 0 && Mathf.Abs(fingerX - Screen.width / 2f) > Screen.width / 4f) {
            Input.touches = new Touch[0];
        } else fingerX += dx;
        Input.mousePosition = new Vector3(fingerX, Screen.height / 2f);
    }

    /// <summary>
    /// Plays frames, steering with choose (which gives the part to land on, null for the gap), until
    /// stop says so or the frames run out. Returns whether stop was met.
    /// </summary>
    public static bool Play(System.Func<HelixBlock, HelixPart> choose, System.Func<bool> stop, int frames = 3000) {
        for (int i = 0; i < frames; i++) {
            if (stop()) return true;
            var block = NextBlock();
            Steer(block == null ? null : choose(block));
            Host.Frame();
        }
        return stop();
    }

    /// <summary>Lands on the last block, falls through the gaps of the others.</summary>
    public static HelixPart LastBlock(HelixBlock block) => block.positionInfo == PositionInfo.Last ? block.partsInBlock[0] : null;

    public static HelixPart Death(HelixBlock block) => block.partsInBlock.FirstOrDefault(p => p.isDeath);
}
