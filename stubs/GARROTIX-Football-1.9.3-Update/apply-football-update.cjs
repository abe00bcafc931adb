// Stand-in for the football update's apply script, run as `apply-football-update.cjs <stage>`: puts
// the game named by update-manifest.json at resources/football-idle/<version>/resources/app.asar in
// the stage, and adds football.json, which points the launcher at that game, to the stage's
// resources/app.asar. Any failure ends node with a nonzero exit code.
'use strict';
const fs = require('fs'), path = require('path');
const { applyDelta } = require('./asar-delta.cjs');

const stage = process.argv[2];
const manifest = JSON.parse(fs.readFileSync(path.join(__dirname, 'update-manifest.json'), 'utf8'));
const game = 'football-idle/' + manifest.version + '/resources/app.asar';
fs.mkdirSync(path.dirname(path.join(stage, 'resources', game)), { recursive: true });
fs.copyFileSync(path.join(__dirname, manifest.game.file), path.join(stage, 'resources', game));
applyDelta(path.join(stage, 'resources', 'app.asar'), { 'football.json': Buffer.from(JSON.stringify({ version: manifest.version, game: game })) });
