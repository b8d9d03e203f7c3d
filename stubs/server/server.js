// Plain stand-in for the game's Node.js server: one port serves the app data, the geo look-ups, the
// OneSignal REST calls, blank images, control endpoints for tests, and the Socket.IO game events.
// Usage: node server.js [PORT] [--outdated] [--no-appdata]   (state is kept in memory only)
'use strict';
const http = require('http');
const { Server } = require('socket.io');

const args = process.argv.slice(2);
const flags = {
  outdated: args.includes('--outdated'),
  noAppData: args.includes('--no-appdata'),
};
const port = Number(args.find((a) => /^\d+$/.test(a)) || process.env.PORT || 4567);
const CLIENT_VERSION = '1.0.0';

// A 1x1 transparent PNG, answered for every picture URL.
const PNG = Buffer.from('iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==', 'base64');

// Shared context handed to every part: state, emit helpers, timers.
const ctx = {
  flags,
  port,
  base: `http://127.0.0.1:${port}`,
  st: null,
  onReset: [],
  control: {},
  img: (name) => `${ctx.base}/images/${name}`,
  reply: (s, ev, data) => s.emit(ev, data || {}),
  toUser: (uuid, ev, data) => ctx.io.to('u:' + uuid).emit(ev, data || {}),
  err: (s, code) => s.emit('error', { code }),
  online: (uuid) => {
    const u = ctx.st.users.get(uuid);
    return !!u && (u.bot || (ctx.io.sockets.adapter.rooms.get('u:' + uuid) || new Set()).size > 0);
  },
  later: (fn, ms) => { const h = setTimeout(() => { ctx.st.handles.delete(h); fn(); }, ms); ctx.st.handles.add(h); return h; },
  every: (fn, ms) => { const h = setInterval(fn, ms); ctx.st.handles.add(h); return h; },
  cancel: (h) => { if (h) { clearTimeout(h); clearInterval(h); ctx.st.handles.delete(h); } },
  id: (prefix) => prefix + (++ctx.st.seq),
};

ctx.reset = () => {
  if (ctx.st) for (const h of ctx.st.handles) { clearTimeout(h); clearInterval(h); }
  ctx.st = {
    seq: ctx.st ? ctx.st.seq : 1000, // ids keep counting across resets, so old clients never meet a reused id
    handles: new Set(), log: [], notes: [], maintenance: null,
    users: new Map(), devices: new Map(), matches: new Map(), tournaments: [],
  };
  for (const fn of ctx.onReset) fn();
};

const handlers = Object.assign({}, require('./account')(ctx), require('./match')(ctx), require('./misc')(ctx));
// Request names the client's enums also hold (the socket console can send them): same answers.
Object.assign(handlers, {
  list_tournament_match: handlers.get_tournament_details,
  create_match_challege_friend: handlers.create_match,
});

function appData() {
  const android = flags.outdated ? { '0.9.0': 'live' } : { [CLIENT_VERSION]: 'local' };
  return { build: { android }, playstore: 'https://play.google.com/store/apps/details?id=com.example.footballapp' };
}

const geo = {
  ip: { status: 'success', country: 'United Kingdom', countryCode: 'GB', region: 'ENG', regionName: 'England',
    city: 'London', zip: 'EC1A', lat: 51.5074, lon: -0.1278, timezone: 'Europe/London', query: '127.0.0.1' },
  maps: { status: 'OK', results: [{ formatted_address: 'London, UK', address_components: [
    { long_name: 'London', short_name: 'London', types: ['locality', 'political'] },
    { long_name: 'England', short_name: 'England', types: ['administrative_area_level_1', 'political'] },
    { long_name: 'United Kingdom', short_name: 'GB', types: ['country', 'political'] }] }] },
};

function send(res, code, body, type) {
  const data = Buffer.isBuffer(body) ? body : Buffer.from(typeof body === 'string' ? body : JSON.stringify(body));
  res.writeHead(code, { 'Content-Type': type || 'application/json', 'Content-Length': data.length });
  res.end(data);
}

function readBody(req) {
  return new Promise((resolve) => {
    let raw = '';
    req.on('data', (c) => { raw += c; });
    req.on('end', () => { try { resolve(raw ? JSON.parse(raw) : {}); } catch (e) { resolve({ raw }); } });
  });
}

async function onHttp(req, res) {
  const url = new URL(req.url, ctx.base);
  const p = url.pathname;
  const m = req.method;
  const body = m === 'POST' || m === 'PUT' || m === 'DELETE' ? await readBody(req) : {};
  let code = 200;
  const out = (c, b, t) => { code = c; send(res, c, b, t); };
  if (m === 'GET' && p === '/askfootball.json') flags.noAppData ? out(404, '') : out(200, appData());
  else if (m === 'GET' && p === '/json') out(200, geo.ip);
  else if (m === 'GET' && p === '/maps/api/geocode/json') out(200, geo.maps);
  else if (p.startsWith('/api/v1/notifications')) onesignal(m, p, url, body, out, req.headers.authorization);
  else if (m === 'GET' && p === '/_log') out(200, ctx.st.log);
  else if (m === 'GET' && p === '/_state') out(200, dumpState());
  else if (m === 'POST' && p === '/_reset') { ctx.reset(); forgetSockets(); out(200, { ok: true }); }
  else if (m === 'POST' && p === '/_emit') out(200, controlEmit(body));
  else if (m === 'POST' && p === '/_drop') out(200, dropConnections());
  else if (m === 'POST' && ctx.control[p]) out(200, ctx.control[p](body));
  else if (m === 'GET') out(200, PNG, 'image/png');
  else out(404, { error: 'not found' });
  console.log(`http ${m} ${req.url} ${code}`);
}

// OneSignal REST: create (POST), cancel (DELETE /:id) and the paged list (GET ?limit&offset).
// An Authorization header must take the Basic scheme, as OneSignal's does.
function onesignal(m, p, url, body, out, auth) {
  const notes = ctx.st.notes;
  const id = p.split('/')[4];
  if (auth !== undefined && !auth.startsWith('Basic ')) {
    out(400, { errors: ['Please include a case-sensitive header of Authorization: Basic <YOUR-REST-API-KEY-HERE> with a valid REST API key.'] });
  } else if (m === 'POST' && !id) {
    const note = Object.assign({ id: ctx.id('note-') + '-' + Date.now().toString(36) }, body);
    notes.push(note);
    out(200, { id: note.id, recipients: (body.include_player_ids || []).length });
  } else if (m === 'DELETE' && id) {
    const i = notes.findIndex((n) => n.id === id);
    if (i >= 0) notes.splice(i, 1);
    out(200, { success: true });
  } else if (m === 'GET' && !id) {
    const limit = Number(url.searchParams.get('limit') || 50);
    const offset = Number(url.searchParams.get('offset') || 0);
    out(200, { total_count: notes.length, offset, limit, notifications: notes.slice(offset, offset + limit) });
  } else out(404, { errors: ['not found'] });
}

// POST /_emit {event, data, to?}: to is a socket id or a player's uuid; without it, every client.
function controlEmit(b) {
  if (!b.event) return { error: 'event missing' };
  if (b.event === 'under_maintenance') ctx.st.maintenance = b.data && Number(b.data.maintenance) === 1 ? b.data : null;
  let target = ctx.io;
  if (b.to) target = ctx.io.sockets.sockets.get(b.to) || ctx.io.to('u:' + b.to);
  target.emit(b.event, b.data || {});
  return { sent: b.event, to: b.to || 'all' };
}

// POST /_drop: cuts every client's connection under it, as a network loss would (clients retry).
function dropConnections() {
  const ids = [...ctx.io.sockets.sockets.values()].map((s) => {
    const ws = s.conn.transport.socket;
    if (ws && ws.terminate) ws.terminate(); else s.conn.close();
    return s.id;
  });
  return { dropped: ids };
}

// After a reset, connected clients are signed out (their next request gets DEVICE_NOT_LOGIN).
function forgetSockets() {
  for (const s of ctx.io.sockets.sockets.values()) {
    for (const room of [...s.rooms]) if (room.startsWith('u:')) s.leave(room);
    s.data = {};
  }
}

function dumpState() {
  const st = ctx.st;
  return {
    users: [...st.users.values()], devices: [...st.devices.values()], matches: [...st.matches.values()],
    tournaments: st.tournaments.map((t) => Object.assign({ status: ctx.tourStatus(t).status }, t)),
    maintenance: st.maintenance, notifications: st.notes,
    sockets: [...ctx.io.sockets.sockets.values()].map((s) => ({ id: s.id, uuid: s.data.uuid || null, duid: s.data.duid || null })),
  };
}

const server = http.createServer((req, res) => onHttp(req, res).catch((e) => { console.error(e); send(res, 500, { error: String(e) }); }));
ctx.io = new Server(server, { allowEIO3: true, cors: { origin: '*' } });
ctx.reset();

ctx.io.on('connection', (s) => {
  console.log(`connect ${s.id}`);
  s.data = {};
  s.onAny((event, raw) => {
    let data = raw;
    if (typeof data === 'string') { try { data = JSON.parse(data); } catch (e) { /* keep text */ } }
    if (data == null || typeof data !== 'object') data = {};
    console.log(`recv ${event} ${JSON.stringify(data)}`);
    ctx.st.log.push({ event, data, socketId: s.id });
    const h = handlers[event];
    if (!h) return;
    try { h(s, data); } catch (e) { console.error(`handler ${event} failed:`, e); }
  });
  s.on('disconnect', () => {
    console.log(`disconnect ${s.id}`);
    if (s.data.uuid) ctx.signedOut(s.data.uuid);
  });
});

server.listen(port, () => console.log(`server stand-in listening on ${ctx.base}`));
